using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The prefab table: each path the code passes to Resources.Load for a prefab -> the components the code looks up on
// the loaded or instantiated object (notes/jobs.md §5; each caller's GetComponent). The engine fills their
// serialized fields as the prefab file would; art stays a blank placeholder.
public static partial class Program
{

	static readonly Dictionary<string, Type[]> PrefabTable = new Dictionary<string, Type[]>
	{
		// Boot scene.
		{ "UI/Intro/Intro 1", T(typeof(Image), typeof(BTIntro1)) },
		{ "UI/Intro/Intro 2", T(typeof(Image), typeof(BTIntro2)) },
		{ "UI/Intro/Intro 3", T(typeof(Image), typeof(BTIntro3)) },
		{ "UI/Intro/Intro 4", T(typeof(Image), typeof(BTIntro4)) },
		{ "UI/Common/NetErrorStart", T(typeof(Image), typeof(LogPopupStartError)) },
		{ "UI/Common/NetUnknownErrorStart", T(typeof(Image)) },

		// Lock screens (BTValueChangeDetector), tutorial, net loading.
		{ "UI/Common/CheatingDetector", T(typeof(Image)) },
		{ "UI/Common/ServerRepair", T(typeof(Image)) },
		{ "UI/Common/DetectAbusing", T(typeof(Image)) },
		{ "UI/Common/VersionUpdate", T(typeof(Image)) },
		{ "UI/Tutorial/Tutorial", T(typeof(Image), typeof(BTTutorial)) },
		{ "UI/Tutorial/InputName", T(typeof(Image), typeof(BTInputName)) },
		{ "UI/Popup/NetLoading", T(typeof(Image), typeof(PopupNetLoading)) },

		// Popups (PopupManager.Show, one per POPUP value): an Image, PanelParam and the IPopup.
		{ "UI/Popup/Minion Detail", Popup(typeof(PopupMinionDetail)) },
		{ "UI/Popup/Relic Detail", Popup(typeof(PopupRelicDetail)) },
		{ "UI/Popup/Rebirth", Popup(typeof(PopupRebirth)) },
		{ "UI/Popup/Magic Unlock", Popup(typeof(PopupMagicUnlock)) },
		{ "UI/Popup/Magic Select", Popup(typeof(PopupMagicSelect)) },
		{ "UI/Popup/Magic Clear", Popup(typeof(PopupMagicRelease)) },
		{ "UI/Popup/Common", Popup(typeof(PopupCommon)) },
		{ "UI/Popup/Item Purchase", Popup(typeof(PopupItemPurchase)) },
		{ "UI/Popup/Gacha Purchase", Popup(typeof(PopupRandomBoxPurchase)) },
		{ "UI/Popup/Option", Popup(typeof(PopupOption)) },
		{ "UI/Popup/Minion Rev", Popup(typeof(PopupMinionRev)) },
		{ "UI/Popup/Minion Change", Popup(typeof(PopupMinionRevChange)) },
		{ "UI/Popup/CommonDia", Popup(typeof(PopupCommonDia)) },
		{ "UI/Popup/Slot Purchase", Popup(typeof(PopupSlotBuy)) },
		{ "UI/Popup/Relic Slot Purchase", Popup(typeof(PopupRelicSlotBuy)) },
		{ "UI/Popup/Relic Rev", Popup(typeof(PopupRelicRev)) },
		{ "UI/Popup/Relic Change", Popup(typeof(PopupRelicRevChange)) },
		{ "UI/Popup/Pvp Detail", Popup(typeof(PopupPvpMatch)) },
		{ "UI/Popup/Result Win Dungeon", Popup(typeof(PopupWinDungeon)) },
		{ "UI/Popup/Result Win Pvp", Popup(typeof(PopupWinPvp)) },
		{ "UI/Popup/Result Lose", Popup(typeof(PopupDefeat)) },
		{ "UI/Popup/Magic Level List", Popup(typeof(PopupMagicLevelList)) },
		{ "UI/Popup/Dungeon Detail", Popup(typeof(PopupDungeonDetail)) },
		{ "UI/Popup/Exit", Popup(typeof(PopupExit)) },
		{ "UI/Popup/Quest Detail", Popup(typeof(PopupQuestDetail)) },
		{ "UI/Popup/Relic Slot Change", Popup(typeof(PopupRelicSlotChange)) },
		{ "UI/Popup/Mail Box", Popup(typeof(PopupMailBox)) },
		{ "UI/Popup/ReportGold", Popup(typeof(PopupReportGold)) },
		{ "UI/Popup/Option Info", Popup(typeof(PopupOptionInfo)) },
		{ "UI/Fx/FxPurchaseAfter", Popup(typeof(PopupFxPurchase)) },
		{ "UI/Fx/FxRevMinion", Popup(typeof(PopupFxRevMinion)) },
		{ "UI/Fx/FxRevRelic", Popup(typeof(PopupFxRevRelic)) },
		{ "UI/Popup/Option Coupon", Popup(typeof(PopupOptionCoupon)) },
		{ "UI/Popup/Notice Ad", Popup(typeof(PopupNoAds)) },
		{ "UI/Fx/FxMagic", Popup(typeof(PopupFxMagic)) },
		{ "UI/Popup/Result Lose Pvp", Popup(typeof(PopupPvp)) },
		{ "UI/Fx/FxReward", Popup(typeof(PopupFxDailyReward)) },
		{ "UI/Popup/Option Save", Popup(typeof(PopupOptionSave)) },
		{ "UI/Popup/Option Load", Popup(typeof(PopupOptionLoad)) },
		{ "UI/Popup/ExitForGameLoad", Popup(typeof(PopupExitForGameLoad)) },
		{ "UI/Popup/Common Strict", Popup(typeof(PopupCommon)) },
		{ "UI/Fx/FxGachaRelic", Popup(typeof(PopupFxRandomBox)) },
		{ "UI/Popup/Minion Spec", Popup(typeof(PopupMinionSpec)) },
		{ "UI/Popup/Relic Spec", Popup(typeof(PopupRelicSpec)) },
		{ "UI/Popup/Minion Sell", Popup(typeof(PopupSellMinion)) },
		{ "UI/Popup/Relic Sell", Popup(typeof(PopupSellRelic)) },
		{ "UI/Popup/Minion Withdraw", Popup(typeof(PopupWithdrawMinion)) },
		{ "UI/Popup/RebirthLevel Detail", Popup(typeof(PopupLevRebirth)) },
		{ "UI/Fx/FxRebirthBuff", Popup(typeof(PopupFxRibirthBuff)) },
		{ "UI/Popup/MinorVersionUpdate", Popup(typeof(PopupMinorUpdate)) },
		{ "UI/Popup/PrivacyPopup", Popup(typeof(PopupPrivacyMail)) },
		{ "UI/Popup/Mail Detail", Popup(typeof(PopupMailDetail)) },
		{ "UI/Popup/Option Language", Popup(typeof(PopupOptionLanguage)) },
		{ "UI/Popup/ConfirmLanguage", Popup(typeof(PopupSelectLanguage)) },

		// UI parts.
		{ "UI/Common/Frame Minion", T(typeof(Image), typeof(FrameMinion)) },
		{ "UI/Common/Frame Relic", T(typeof(Image), typeof(FrameRelic)) },
		{ "UI/Common/FrameMagic", T(typeof(Image), typeof(FrameMagic)) },
		{ "UI/Common/Magic Btn Selectable", T(typeof(Image), typeof(MagicButtonSelectable)) },

		// In game.
		{ "ingame/PortalMy", T(typeof(BTPortal)) },
		{ "ingame/PortalEnemy", T(typeof(BTPortal)) },
		{ "ingame/PortalEnemyBoss50", T(typeof(BTPortalBoss)) },
		{ "ingame/PortalEnemyBoss100", T(typeof(BTPortalBoss)) },
		{ "ingame/box", T(typeof(BTBox)) },
		{ "ingame/tokenJump", T(typeof(JumpAndGo)) },
		{ "ingame/hpbar", T(typeof(DisplayBar)) },
		{ "towers/tower_magic", T(typeof(BTTower)) },
		{ "towers/tower_cannon", T(typeof(BTTower)) },
		{ "towers/tower_barrack_3", T(typeof(BTTowerGuard)) },
		{ "towers/tower_barrack_1", T(typeof(BTTowerGuard)) },
		{ "ability/effect", T(typeof(BTEffect)) },
		{ "ability/Ability", T(typeof(BTAbility)) },
		{ "ability/provokeEffect", T(typeof(SpriteRenderer)) },

		// Magics magic_{Defs.MAGIC_INDEX}.
		{ "magics/magic_0", T(typeof(MagicSpawnArmor)) },
		{ "magics/magic_1", T(typeof(MagicArrowRain)) },
		{ "magics/magic_2", T(typeof(MagicHealAngel)) },
		{ "magics/magic_3", T(typeof(MagicFreeze)) },
		{ "magics/magic_4", T(typeof(MagicShieldPhysic)) },
		{ "magics/magic_5", T(typeof(MagicFireballs)) },
		{ "magics/magic_6", T(typeof(MagicShieldMagic)) },
		{ "magics/magic_7", T(typeof(MagicTeleport)) },
		{ "magics/magic_8", T(typeof(MagicMorph)) },

		// Projectiles skill_{n}: the minions' and towers' RangeIndex (sheets), and the indices the code names.
		{ "skill/skill_1", T(typeof(BTArrow)) },
		{ "skill/skill_2", T(typeof(BTBolt)) },
		{ "skill/skill_3", T(typeof(BTBomb)) },
		{ "skill/skill_4", T(typeof(BTRayTesla)) },
		{ "skill/skill_8", T(typeof(BTFireball)) },
		{ "skill/skill_11", T(typeof(BTArrow)) },
		{ "skill/skill_20", T(typeof(BTWind)) },
		{ "skill/skill_28", T(typeof(BTBombman)) },
		{ "skill/skill_29", T(typeof(BTBombman)) },
		{ "skill/skill_39", T(typeof(BTArrow)) },

		// Hit effects.
		{ "hit_effect/hit_bleeding_small", T(typeof(BTHit)) },
		{ "hit_effect/hit_bomb", T(typeof(BTHit)) },
		{ "hit_effect/hit_cannon_4", T(typeof(BTHit)) },
		{ "hit_effect/hit_fireball", T(typeof(BTHit)) },
		{ "hit_effect/hit_tesla", T(typeof(BTHit)) },
		{ "hit_effect/hit_teleport", T(typeof(BTHit)) },
		{ "hit_effect/teleport", T(typeof(Animator)) },
		{ "hit_effect/shadow_fireball", T(typeof(SpriteRenderer)) },
		{ "hit_effect/particle_fireball", T(typeof(BTParticle)) },
	};

	// Components the scene and prefab files put next to a script: what it looks up on its own object.
	static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>
	{
		{ typeof(AttendReward), T(typeof(Button)) },
		{ typeof(BTCouponButton), T(typeof(Button)) },
		{ typeof(BTLoadButton), T(typeof(Button)) },
		{ typeof(BtnPvp), T(typeof(Button)) },
		{ typeof(EquipGearUI), T(typeof(Button)) },
		{ typeof(GeneralBtn), T(typeof(Button)) },
		{ typeof(IngameGoldDesc), T(typeof(Button)) },
		{ typeof(IngameMail), T(typeof(Button)) },
		{ typeof(IngameOption), T(typeof(Button)) },
		{ typeof(IngameWallAd), T(typeof(Button)) },
		{ typeof(SlotBuyF), T(typeof(Button)) },
		{ typeof(SlotBuy_relicInven), T(typeof(Button)) },
		{ typeof(OptionShowAchievement), T(typeof(Button)) },
		{ typeof(OptionShowCommunity), T(typeof(Button)) },
		{ typeof(OptionShowContact), T(typeof(Button)) },
		{ typeof(OptionShowCoupon), T(typeof(Button)) },
		{ typeof(OptionShowLeaderBoard), T(typeof(Button)) },
		{ typeof(OptionShowLoad), T(typeof(Button)) },
		{ typeof(OptionShowMail), T(typeof(Button)) },
		{ typeof(OptionShowMyInfo), T(typeof(Button)) },
		{ typeof(OptionShowSave), T(typeof(Button)) },
		{ typeof(OptionToggleSound), T(typeof(Toggle)) },
		{ typeof(ButtonRelic), T(typeof(DisableButton)) },
		{ typeof(TopMenuItem), T(typeof(NaviMianSub)) },
		{ typeof(HpReciever), T(typeof(Slider)) },
		{ typeof(IngameMailBadge), T(typeof(Image)) },
		{ typeof(IngameShopIcon), T(typeof(Image)) },
		{ typeof(RebirthLevelIcon), T(typeof(Image)) },
		{ typeof(RecieverLeagueGround), T(typeof(Image)) },
		{ typeof(RecieverLeagueTier), T(typeof(Image)) },
		{ typeof(DungeonEnemyNumReciever), T(typeof(Text)) },
		{ typeof(FontResizer), T(typeof(Text)) },
		{ typeof(LinkAppVer), T(typeof(Text)) },
		{ typeof(LinkUserId), T(typeof(Text)) },
		{ typeof(LocalLevelTicket), T(typeof(Text)) },
		{ typeof(LocalizedText), T(typeof(Text)) },
		{ typeof(NumReciever), T(typeof(Text)) },
		{ typeof(RecieverPVPRating), T(typeof(Text)) },
		{ typeof(RemainTimeReciever), T(typeof(Text)) },
		{ typeof(TicketReciever), T(typeof(Text)) },
		{ typeof(TimeChangeReciever), T(typeof(Text)) },
		{ typeof(TokenText), T(typeof(Text)) },
		{ typeof(TokenTicket), T(typeof(Text)) },
		{ typeof(TokenTrueText), T(typeof(Text)) },
		{ typeof(CircleProgressBar), T(typeof(SpriteRenderer)) },
		{ typeof(BTButton), T(typeof(AudioSource)) },
		{ typeof(BTAudioRandomPlayer), T(typeof(AudioSource)) },
		{ typeof(BTShowAndAnimate), T(typeof(Animator)) },
		{ typeof(BTHit), T(typeof(Animator), typeof(AudioSource)) },
		{ typeof(BTEffect), T(typeof(Animator)) },
		{ typeof(BTParticle), T(typeof(Animator), typeof(SpriteRenderer)) },
		{ typeof(BTMageShot), T(typeof(Animator)) },
		{ typeof(BTArrow), T(typeof(SpriteRenderer)) },
		{ typeof(BTBolt), T(typeof(Animator)) },
		{ typeof(BTBomb), T(typeof(SpriteRenderer)) },
		{ typeof(BTWind), T(typeof(Animator)) },
		{ typeof(BTZoneSkill), T(typeof(AudioSource)) },
		{ typeof(BTMageRain), T(typeof(AudioSource)) },
		{ typeof(BTBarricade), T(typeof(Animator), typeof(AudioSource)) },
		{ typeof(BTTrap), T(typeof(Animator), typeof(AudioSource)) },
		{ typeof(MagicMorph), T(typeof(Animator)) },
		{ typeof(BTPortalBoss), T(typeof(AudioSource)) },
	};

	static Type[] T(params Type[] types) { return types; }

	static Type[] Popup(Type popup) { return T(typeof(Image), typeof(PanelParam), popup); }


	static void RegisterPrefabs()
	{
		foreach (var kv in Companions) Engine.SetCompanions(kv.Key, kv.Value);
		foreach (var kv in PrefabTable)
		{
			Type[] types = kv.Value;
			string name = kv.Key.Substring(kv.Key.LastIndexOf('/') + 1);
			Engine.RegisterPrefab(kv.Key, () => Engine.Build(name, types));
		}
		// Maps maps/<name> (BTMap) for every map the game picks; minions minions/minion_{index} for every minion index.
		foreach (string map in Maps)
			Engine.RegisterPrefab("maps/" + map, () => Engine.Build(map, typeof(BTMap)));
		for (int i = 0; i <= BTDataManager.Instance.GetMinionMaxIndex(); i++)
		{
			string name = "minion_" + i;
			Engine.RegisterPrefab("minions/" + name, () => Engine.Build(name, typeof(BTMinion)));
		}
	}

	static readonly string[] Maps =
	{
		"forest_a_1", "forest_a_2", "mine_a_1", "mine_a_2", "lava_a_1", "lava_a_2", "ice_a_1", "ice_a_2", "swamp_a_1",
		"swamp_a_2", "canyon_a_1", "canyon_a_2", "canyon_a_3", "cave_a_1", "cave_a_2", "cave_a_3",
		"forest_b_1", "lava_b_1", "ice_b_1", "swamp_b_1", "canyon_b_1", "cave_b_1",
		"forest_c_1", "lava_c_1", "ice_c_1", "swamp_c_1", "canyon_c_1", "cave_c_1",
		"forest_d_1", "lava_d_1", "ice_d_1", "swamp_d_1", "canyon_d_1", "cave_d_1",
	};
}
