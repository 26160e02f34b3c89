using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The prefab table: each path the code passes to Resources.Load for a prefab -> the components the code looks up on
// the loaded or instantiated object (each caller's GetComponent). The engine fills their
// serialized fields as the prefab file would; art stays a blank placeholder.
public static partial class Program
{
	/// <summary>
	/// Keys are the Resources paths and must be unique. The initializer calls Add, so a repeated
	/// path throws when Program's static fields are first set up. The last segment of the path
	/// becomes the built object's name.
	/// </summary>
	static readonly Dictionary<string, P> PrefabTable = new Dictionary<string, P>
	{
		// Boot scene.
		{ "UI/Intro/Intro 1", new P(typeof(Image), typeof(BTIntro1)) },
		{ "UI/Intro/Intro 2", new P(typeof(Image), typeof(BTIntro2)) },
		{ "UI/Intro/Intro 3", new P(typeof(Image), typeof(BTIntro3)) },
		{ "UI/Intro/Intro 4", new P(typeof(Image), typeof(BTIntro4)) },
		{ "UI/Common/NetErrorStart", new P(typeof(Image), typeof(LogPopupStartError)) },
		{ "UI/Common/NetUnknownErrorStart", new P(typeof(Image)) },

		// Lock screens (BTValueChangeDetector), tutorial, net loading.
		{ "UI/Common/CheatingDetector", new P(typeof(Image)) },
		{ "UI/Common/ServerRepair", new P(typeof(Image)) },
		{ "UI/Common/DetectAbusing", new P(typeof(Image)) },
		{ "UI/Common/VersionUpdate", new P(typeof(Image)).Child("BtnUpdate", typeof(Button), typeof(GotoUpdate)) },
		{ "UI/Tutorial/Tutorial", new P(typeof(Image), typeof(BTTutorial)) },
		{ "UI/Tutorial/InputName", new P(typeof(Image), typeof(BTInputName)) },
		{ "UI/Popup/NetLoading", new P(typeof(Image), typeof(PopupNetLoading)) },

		// Popups (PopupManager.Show, one per POPUP value): an Image, PanelParam and the IPopup.
		{ "UI/Popup/Minion Detail", Popup(typeof(PopupMinionDetail)).Part("_minionBasic", typeof(PanelMinionBasic), "_owerPanel")
			.Child("Close", typeof(PanelCloseForMinionDetail))
			// The owned minion's buttons (hidden for a catalogue view) with its reinforce panel, and the evolution materials' counts.
			.Child("_minionDetail", typeof(PanelMinionDetail)).Child("_minionDetail/_btns").Child("_minionDetail/_btns/_btnSell", typeof(Button))
			.Child("_minionDetail/_btns/_btnMove", typeof(Button)).Child("_minionDetail/_btns/_btnMove/_tuiBtnMove", typeof(Text))
			.Child("_minionDetail/_btns/_btnShowInforce", typeof(Button)).Child("_minionDetail/_btns/_btnWithDrawMedal", typeof(Button))
			.Child("_minionDetail/_panelReinforce").Child("_minionDetail/_panelReinforce/_btnInforce1", typeof(Button))
			.Child("_minionDetail/_panelReinforce/_btnInforce1/_tCostReinforce1", typeof(Text))
			.Child("_minionDetail/_panelReinforce/_btnInforce10", typeof(Button)).Child("_minionDetail/_panelReinforce/_btnInforce10/_tCostReinforce10", typeof(Text))
			.Child("_minionDetail/_panelReinforce/_btnInforce100", typeof(Button)).Child("_minionDetail/_panelReinforce/_btnInforce100/_tCostReinforce100", typeof(Text))
			.Child("_minionRev", typeof(PanelMinionRev)).Children("_minionRev/_imgFrameMaterials[{0}]", 5, typeof(Image))
			.Children("_minionRev/_imgFrameMaterials[{0}]/_tNum", 5, typeof(Text)) },
		{ "UI/Popup/Relic Detail", Popup(typeof(PopupRelicDetail)).Child("Close", typeof(PanelCloseForRelicDetail))
			.ButtonWith("_relicDetail", typeof(PanelRelicDetail), "_btnUpgrade", "_btnUpgradeRelic", typeof(ButtonRelic)) },
		{ "UI/Popup/Rebirth", Popup(typeof(PopupRebirth)) },
		{ "UI/Popup/Magic Unlock", Popup(typeof(PopupMagicUnlock)) },
		{ "UI/Popup/Magic Select", Popup(typeof(PopupMagicSelect)) },
		{ "UI/Popup/Magic Clear", Popup(typeof(PopupMagicRelease)) },
		{ "UI/Popup/Common", Popup(typeof(PopupCommon)) },
		{ "UI/Popup/Item Purchase", Popup(typeof(PopupItemPurchase)) },
		{ "UI/Popup/Gacha Purchase", Popup(typeof(PopupRandomBoxPurchase)) },
		// The option popup's buttons, each a script that wires its own button in Start.
		{ "UI/Popup/Option", Popup(typeof(PopupOption)).Child("BtnSave", typeof(OptionShowSave)).Child("BtnLoad", typeof(OptionShowLoad))
			.Child("BtnMail", typeof(OptionShowMail)).Child("BtnCoupon", typeof(OptionShowCoupon)).Child("BtnMyInfo", typeof(OptionShowMyInfo))
			.Child("BtnContact", typeof(OptionShowContact)).Child("BtnCommunity", typeof(OptionShowCommunity))
			.Child("BtnAchievement", typeof(OptionShowAchievement)).Child("BtnLeaderBoard", typeof(OptionShowLeaderBoard))
			.Child("BtnLanguage", typeof(OptionShowLanguage)).Child("ToggleSound", typeof(OptionToggleSound)) },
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
		{ "UI/Popup/Magic Level List", Popup(typeof(PopupMagicLevelList)).Cell("m_cellPrefab", typeof(CellMagicLevel)) },
		{ "UI/Popup/Dungeon Detail", Popup(typeof(PopupDungeonDetail)) },
		{ "UI/Popup/Exit", Popup(typeof(PopupExit)).Button("BtnExit", "Exit") },
		{ "UI/Popup/Quest Detail", Popup(typeof(PopupQuestDetail)) },
		{ "UI/Popup/Relic Slot Change", Popup(typeof(PopupRelicSlotChange)).Cell("m_cellPrefab", typeof(CellRelicSlotChange)) },
		{ "UI/Popup/Mail Box", Popup(typeof(PopupMailBox)).Cell("m_cellPrefab", typeof(CellMail)) },
		{ "UI/Popup/ReportGold", Popup(typeof(PopupReportGold)) },
		{ "UI/Popup/Option Info", Popup(typeof(PopupOptionInfo)) },
		{ "UI/Fx/FxPurchaseAfter", Popup(typeof(PopupFxPurchase)) },
		{ "UI/Fx/FxRevMinion", Popup(typeof(PopupFxRevMinion)) },
		{ "UI/Fx/FxRevRelic", Popup(typeof(PopupFxRevRelic)) },
		{ "UI/Popup/Option Coupon", Popup(typeof(PopupOptionCoupon)).Keypad(typeof(BTCouponButton)) },
		{ "UI/Popup/Notice Ad", Popup(typeof(PopupNoAds)) },
		{ "UI/Fx/FxMagic", Popup(typeof(PopupFxMagic)) },
		{ "UI/Popup/Result Lose Pvp", Popup(typeof(PopupPvp)) },
		{ "UI/Fx/FxReward", Popup(typeof(PopupFxDailyReward)) },
		{ "UI/Popup/Option Save", Popup(typeof(PopupOptionSave)) },
		{ "UI/Popup/Option Load", Popup(typeof(PopupOptionLoad)).Keypad(typeof(BTLoadButton)) },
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
		{ "UI/Popup/Option Language", Popup(typeof(PopupOptionLanguage)).Cell("m_cellPrefab", typeof(CellLanguage)) },
		{ "UI/Popup/ConfirmLanguage", Popup(typeof(PopupSelectLanguage)) },

		// UI parts.
		{ "UI/Common/Frame Minion", new P(typeof(Image), typeof(FrameMinion)) },
		{ "UI/Common/Frame Relic", new P(typeof(Image), typeof(FrameRelic)) },
		{ "UI/Common/FrameMagic", new P(typeof(Image), typeof(FrameMagic)) },
		{ "UI/Common/Magic Btn Selectable", new P(typeof(Image), typeof(MagicButtonSelectable)) },

		// In game.
		{ "ingame/PortalMy", new P(typeof(BTPortal)) },
		{ "ingame/PortalEnemy", new P(typeof(BTPortal)) },
		{ "ingame/PortalEnemyBoss50", new P(typeof(BTPortalBoss)) },
		{ "ingame/PortalEnemyBoss100", new P(typeof(BTPortalBoss)) },
		{ "ingame/box", new P(typeof(BTBox)) },
		{ "ingame/tokenJump", new P(typeof(JumpAndGo)) },
		{ "ingame/hpbar", new P(typeof(DisplayBar)) },
		// Towers (values as the tower sheet gives them).
		{ "towers/tower_magic", new P(typeof(BTTower)).Set("m_rangeIndex", 4).Set("m_reach_detect", 400f).Set("m_durationRelax", 1.5f) },
		{ "towers/tower_cannon", new P(typeof(BTTower)).Set("m_rangeIndex", 3).Set("m_reach_detect", 350f).Set("m_durationRelax", 2f) },
		{ "towers/tower_barrack_1", new P(typeof(BTTowerGuard)).Set("m_reach_detect", 300f).Set("m_totalNum_guard", 1) },
		{ "towers/tower_barrack_3", new P(typeof(BTTowerGuard)).Set("m_reach_detect", 300f).Set("m_totalNum_guard", 3) },
		{ "ability/effect", new P(typeof(BTEffect)) },
		{ "ability/Ability", new P(typeof(BTAbility)) },
		{ "ability/provokeEffect", new P(typeof(SpriteRenderer)) },

		// Magics magic_{Defs.MAGIC_INDEX}.
		{ "magics/magic_0", new P(typeof(MagicSpawnArmor)) },
		{ "magics/magic_1", new P(typeof(MagicArrowRain)) },
		{ "magics/magic_2", new P(typeof(MagicHealAngel)) },
		{ "magics/magic_3", new P(typeof(MagicFreeze)) },
		{ "magics/magic_4", new P(typeof(MagicShieldPhysic)) },
		{ "magics/magic_5", new P(typeof(MagicFireballs)) },
		{ "magics/magic_6", new P(typeof(MagicShieldMagic)) },
		{ "magics/magic_7", new P(typeof(MagicTeleport)) },
		// The morph's bolt animation and how long the enemy stays a sheep (counted from the cast).
		{ "magics/magic_8", new P(typeof(MagicMorph)).Set("m_timeMorphAnimation", 0.5f).Set("m_timeMorphing", 10f) },

		// Projectiles skill_{n}: the minions' and towers' RangeIndex (sheets), and the indices the code names.
		{ "skill/skill_0", new P(typeof(BTArrow)) },
		{ "skill/skill_1", new P(typeof(BTArrow)) },
		{ "skill/skill_2", new P(typeof(BTBolt)) },
		{ "skill/skill_3", new P(typeof(BTBomb)) },
		{ "skill/skill_4", new P(typeof(BTRayTesla)) },
		{ "skill/skill_8", new P(typeof(BTFireball)) },
		{ "skill/skill_11", new P(typeof(BTArrow)) },
		{ "skill/skill_20", new P(typeof(BTWind)) },
		{ "skill/skill_28", new P(typeof(BTBombman)) },
		{ "skill/skill_29", new P(typeof(BTBombman)) },
		{ "skill/skill_39", new P(typeof(BTArrow)) },

		// Hit effects.
		{ "hit_effect/hit_bleeding_small", new P(typeof(BTHit)) },
		{ "hit_effect/hit_bomb", new P(typeof(BTHit)) },
		{ "hit_effect/hit_cannon_4", new P(typeof(BTHit)) },
		{ "hit_effect/hit_fireball", new P(typeof(BTHit)) },
		{ "hit_effect/hit_tesla", new P(typeof(BTHit)) },
		{ "hit_effect/hit_teleport", new P(typeof(BTHit)) },
		{ "hit_effect/teleport", new P(typeof(Animator)) },
		{ "hit_effect/shadow_fireball", new P(typeof(SpriteRenderer)) },
		{ "hit_effect/particle_fireball", new P(typeof(BTParticle)) },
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
		{ typeof(OptionShowLanguage), T(typeof(Button)) },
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

	// Objects a field points at that carry more than the field's type (what the code looks up on them); none: the field
	// is left empty in the file.
	static readonly Dictionary<string, Type[]> FieldParts = new Dictionary<string, Type[]>
	{
		{ "CellMagic._btnUpgrade", DisButton() },
		{ "CellMagic._btnOpen", DisButton() },
		{ "CellMail._btnGet", DisButton() },
		{ "CellMinion._btnUpgrade", DisButton() },
		{ "CellMinion._btnBuy", DisButton() },
		{ "CellMinion._btnBuyDia", DisButton() },
		{ "CellRelic._btnBuyDia", DisButton() },
		{ "QuestElement.btnUpgrade", DisButton() },
		{ "QuestElement.btnOpen", DisButton() },
		{ "TopMenuQuest.m_BtnCostAuto", DisButton() },
		{ "TopMenuQuest.m_BtnAutoDia", DisButton() },
		{ "CenterText._icon", T(typeof(Image), typeof(LayoutElement)) },
		{ "CenterText._tNum", T(typeof(Text), typeof(LayoutElement)) },
		{ "DisplayBar.m_hpbar", T(typeof(SpriteRenderer)) },
		{ "BTDungeonIngame._txtNumDungeonMinions", T(typeof(Text), typeof(DungeonEnemyNumReciever)) },
		{ "DungeonBG._imgDungeons", T(typeof(Image), typeof(Button)) },
		{ "FrameRelic._imgRelic", T(typeof(Image), typeof(Button)) },
		{ "BTBomb._hitGO", T() },
		{ "BTFireball._fireballGO", T(typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource)) },
	};

	/// <summary>
	/// Each call makes a new array, so no two FieldParts entries share one.
	/// </summary>
	static Type[] DisButton() { return T(typeof(Button), typeof(DisableButton)); }

	/// <summary>
	/// Returns the params array as passed. T() is the empty array that leaves a field empty.
	/// </summary>
	static Type[] T(params Type[] types) { return types; }

	/// <summary>
	/// Every popup root gets the same three components in this order, with the popup script last.
	/// </summary>
	static P Popup(Type popup) { return new P(typeof(Image), typeof(PanelParam), popup); }

	/// <summary>A prefab: its root's components, and what its file holds beyond them: values of their fields, buttons
	/// wired to the root's handlers, children whose field points back at the root, other children, the cell prefab of
	/// its table view.</summary>
	sealed class P
	{
		/// <summary>
		/// The root's components, added in this order when the prefab is built.
		/// </summary>
		readonly Type[] _types;
		/// <summary>
		/// Run in the order they were chained, each on the freshly built root, so a step may rely
		/// on objects an earlier step made.
		/// </summary>
		readonly List<Action<GameObject>> _steps = new List<Action<GameObject>>();

		public P(params Type[] types) { _types = types; }

		public P Set(string field, object value)
		{
			// The field is looked up on the root at build time, not here, so a wrong name throws
			// only when the prefab is first loaded.
			_steps.Add(go => Engine.SetField(Holder(go, field), field, value));
			return this;
		}

		public P Button(string name, string method)
		{
			// The click calls the named method on the first root component that has a member of
			// that name. CreateDelegate throws unless that is an instance method bindable as
			// UnityAction (no parameters, returns void). For example, the Exit popup's BtnExit
			// calls Exit.
			_steps.Add(go => Engine.BuildChild<Button>(go, name).onClick.AddPersistentListener(
				(UnityAction)Delegate.CreateDelegate(typeof(UnityAction), Holder(go, method), method)));
			return this;
		}

		public P Part(string name, Type type, string rootField)
		{
			// The root GameObject itself goes into rootField. For example, Minion Detail's
			// _minionBasic gets the root in _owerPanel.
			_steps.Add(go => Engine.SetField(Engine.BuildChild(go, name, type).GetComponent(type), rootField, go));
			return this;
		}

		// A child of the root, or for "a/b/name" of its descendant a/b (built before).
		public P Child(string name, params Type[] types)
		{
			// Worked out once, when the table is built, and kept by the closure. For
			// "_minionDetail/_btns/_btnSell" the parent path is "_minionDetail/_btns" and the
			// child is "_btnSell". With no slash, slash is -1 and Substring(0) keeps the whole
			// name.
			int slash = name.LastIndexOf('/');
			// Transform.Find returns null for a parent path not built yet, and .gameObject then
			// throws, so parents must be chained before their children.
			_steps.Add(go => Engine.BuildChild(slash < 0 ? go : go.transform.Find(name.Substring(0, slash)).gameObject, name.Substring(slash + 1), types));
			return this;
		}

		// Children string.Format(name, i) for i from 0 to count-1, as Child.
		public P Children(string name, int count, params Type[] types)
		{
			// "_minionRev/_imgFrameMaterials[{0}]" with 5 gives [0] through [4], and a count of 0
			// adds nothing. The name goes through string.Format, so a literal brace in it has to
			// be doubled.
			for (int i = 0; i < count; i++) Child(string.Format(name, i), types);
			return this;
		}

		// A child `child` (a `type`) whose Button field `button` and field `field` (a `part`) hold one object.
		public P ButtonWith(string child, Type type, string button, string field, Type part)
		{
			_steps.Add(go =>
			{
				GameObject holder = Engine.BuildChild(go, child, type);
				// One child carries both the Button and the part, so the holder's button field and
				// the part point into the same object. In Relic Detail that is
				// _relicDetail/_btnUpgradeRelic.
				GameObject both = Engine.BuildChild(holder, field, typeof(Button), part);
				Engine.SetField(holder.GetComponent(type), button, both.GetComponent<Button>());
			});
			return this;
		}

		// A code keypad: a key Key_<c> per letter and digit, KeyBack and KeyReset (keyType's _ch, _isBackKey, _isResetKey).
		public P Keypad(Type keyType)
		{
			_steps.Add(go =>
			{
				// 26 letters and 10 digits, then the two special keys: 38 children in all, each
				// with only its one field set.
				foreach (char c in "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789")
					Engine.SetField(Engine.BuildChild(go, "Key_" + c, keyType).GetComponent(keyType), "_ch", c);
				Engine.SetField(Engine.BuildChild(go, "KeyBack", keyType).GetComponent(keyType), "_isBackKey", true);
				Engine.SetField(Engine.BuildChild(go, "KeyReset", keyType).GetComponent(keyType), "_isResetKey", true);
			});
			return this;
		}

		// The cell prefab a table view copies (another prefab in the project): kept inactive, never shown itself.
		public P Cell(string field, Type cell)
		{
			_steps.Add(go =>
			{
				// Named after the cell type, for example CellMail in the mail box.
				GameObject template = Engine.BuildChild(go, cell.Name, cell);
				Engine.SetField(Holder(go, field), field, template.GetComponent(cell));
				// Deactivated last, after the root's field points at it.
				template.SetActive(false);
			});
			return this;
		}

		public GameObject Build(string name)
		{
			GameObject go = Engine.Build(name, _types);
			// Each step gets the same root, in chaining order.
			foreach (Action<GameObject> step in _steps) step(go);
			return go;
		}

		// The root's component that has the member.
		static Component Holder(GameObject go, string member)
		{
			// Only components on the root itself count, inactive ones included, and the first in
			// the returned order wins. GetMember sees private members declared on the component's
			// own class but not private ones inherited from a base class.
			foreach (Component c in go.GetComponentsInChildren<Component>(true))
				if (c.gameObject == go && c.GetType().GetMember(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length > 0) return c;
			// Reports the object's name (the last path segment) and the member.
			throw new MissingMemberException(go.name, member);
		}
	}

	static void RegisterPrefabs()
	{
		// Companion and field rules go in before any prefab is registered. Builders run only when
		// a path is loaded.
		foreach (var kv in Companions) Engine.SetCompanions(kv.Key, kv.Value);
		// DisableButton greys out the Button it sits next to; GotoUpdate wires the one it sits next to.
		Engine.SetFieldOnOwnObject(typeof(DisableButton), "_btn");
		Engine.SetFieldOnOwnObject(typeof(GotoUpdate), "_btnGotoUpdate");
		foreach (var kv in FieldParts)
		{
			// Splits at the first dot: "CellMagic._btnUpgrade" gives the type "CellMagic" and the
			// field "_btnUpgrade". A key without a dot makes Substring(0, -1) throw.
			int dot = kv.Key.IndexOf('.');
			Engine.SetFieldComponents(GameType(kv.Key.Substring(0, dot)), kv.Key.Substring(dot + 1), kv.Value);
		}
		foreach (var kv in PrefabTable)
		{
			// The builder runs on every load of the path, so each load gets a new object.
			P prefab = kv.Value;
			// "UI/Popup/Minion Detail" gives "Minion Detail". A key without '/' keeps the whole
			// key, since -1 + 1 is 0.
			string name = kv.Key.Substring(kv.Key.LastIndexOf('/') + 1);
			Engine.RegisterPrefab(kv.Key, () => prefab.Build(name));
		}
		// Maps maps/<name> (BTMap) for every map the game picks; minions minions/minion_{index} for every minion index.
		foreach (string map in Maps)
			Engine.RegisterPrefab("maps/" + map, () => Engine.Build(map, typeof(BTMap)));
		// The bound is inclusive, because GetMinionMaxIndex is the highest index, not a count. It
		// is read once here, so BTDataManager must already know every minion.
		for (int i = 0; i <= BTDataManager.Instance.GetMinionMaxIndex(); i++)
		{
			// Declared inside the loop so each builder keeps its own name.
			string name = "minion_" + i;
			Engine.RegisterPrefab("minions/" + name, () => Engine.Build(name, typeof(BTMinion)));
		}
	}

	/// <summary>
	/// Each entry registers maps/&lt;entry&gt;, and the built object is named after the entry.
	/// </summary>
	static readonly string[] Maps =
	{
		"forest_a_1", "forest_a_2", "mine_a_1", "mine_a_2", "lava_a_1", "lava_a_2", "ice_a_1", "ice_a_2", "swamp_a_1",
		"swamp_a_2", "canyon_a_1", "canyon_a_2", "canyon_a_3", "cave_a_1", "cave_a_2", "cave_a_3",
		"forest_b_1", "lava_b_1", "ice_b_1", "swamp_b_1", "canyon_b_1", "cave_b_1",
		"forest_c_1", "lava_c_1", "ice_c_1", "swamp_c_1", "canyon_c_1", "cave_c_1",
		"forest_d_1", "lava_d_1", "ice_d_1", "swamp_d_1", "canyon_d_1", "cave_d_1",
	};
}
