using System.Linq;
using UnityEngine;
using Xunit;

// Magic, run the way the host runs the game: the magic tab opens after the stage-50 tutorial; a magic is unlocked
// for diamonds and levelled for honor on its cell, a second slot is bought and filled in the select popup, a slotted
// magic is cast from its button in battle and cools down, a slot is cleared for diamonds; after a restart the saved
// magics and slots are there.
[Collection("Engine")]
public class MagicTests
{
	static BTMagicController MagicC { get { return BTGameController.Instance.m_magicC; } }

	// Our minions of the sheet's index on the field (the prefab minions/minion_{index}).
	static int Minions(int index, Defs.BTALLY_TYPE ally)
	{
		return Object.FindObjectsOfType<BTMinion>().Count(m => m.name.StartsWith("minion_" + index + "(") && m.GetAllyIndex() == ally && m.IsAlive());
	}

	// The enemy's minions alive on the field.
	static BTMinion[] Enemies()
	{
		return Object.FindObjectsOfType<BTMinion>().Where(m => m.GetAllyIndex() == Defs.BTALLY_TYPE.ENEMY && m.IsAlive()).ToArray();
	}

	// A registered player who has read the magic tab's tutorial and holds honor (PvP's reward) and diamonds.
	internal static void OpenMagicTab(HostSession session, string name)
	{
		session.Register(name);
		BTLocalUser.Instance.AddToken(TOKEN.HONOR, new BTDouble(1000));
		BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(1000));
		session.Run("click TabStart.toggleMagic", "wait 0.1");
		HostSession.ReadTutorial();
		HostSession.ConfirmRewards();
	}

	[Fact]
	public void AMagicIsUnlockedLevelledSlottedAndCastInBattle()
	{
		using (var session = new HostSession())
		{
			// Before the stage-50 tutorial the tab refuses (popup 36): no panel, no tutorial.
			session.Run("wait 2");
			HostSession.ReadTutorial();
			HostSession.ConfirmRewards();
			session.Run("click TabStart.toggleMagic", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup36"), PopupManager.Instance.GetLastPopup().GetComponent<PopupCommon>()._desc.text);
			Assert.Null(Object.FindObjectOfType<TopMenuMagic>());
			Assert.Null(Object.FindObjectOfType<BTTutorial>());
			session.Run("key escape", "wait 0.5");

			OpenMagicTab(session, "Wizard");
			Assert.True(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_MAGIC));
			long diamonds = HostSession.Tokens(TOKEN.DIAMOND), honor = HostSession.Tokens(TOKEN.HONOR);
			Assert.Contains("CellMagic: " + HostSession.Text("magic0") + " Lv.1 |", session.Run("screen"));

			// Arrow Rain (magic 1) is unlocked for its 150 diamonds after the confirm popup.
			session.Run("click CellMagic#2._btnOpen", "wait 0.1", "click PopupCommonDia._btnConfirm", "wait 0.1");
			Assert.True(MagicC.IsOpened(1));
			Assert.Equal(diamonds - 150, HostSession.Tokens(TOKEN.DIAMOND));
			// The summon (magic 0) goes up a level for 100 honor (CostStart + CostUnit * 0).
			session.Run("click CellMagic#1._btnUpgrade", "wait 0.1");
			Assert.Equal(1, MagicC.GetMagicLevel(0));
			Assert.Equal(honor - 100, HostSession.Tokens(TOKEN.HONOR));
			string screen = session.Run("screen");
			Assert.Contains("CellMagic: " + HostSession.Text("magic0") + " Lv.2 |", screen);
			Assert.Contains("CellMagic: " + HostSession.Text("magic1") + " Lv.1 |", screen);

			// The second slot is bought for 500 diamonds; Arrow Rain is chosen for it and the game saves.
			session.Run("click TopMenuMagic._btnUnlock[1]", "wait 0.1", "click PopupMagicUnlock._btnMagicSlot", "wait 0.1");
			Assert.Equal(1, MagicC.GetUnlocakMagicIndex());
			Assert.Equal(diamonds - 650, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("click TopMenuMagic._btnSelect[1]", "wait 0.1", "click MagicButtonSelectable#2._btnMagic",
				"click PopupMagicSelect._btnSelectMagic", "wait 0.1");
			Assert.Equal(1, MagicC.GetMagicData(1)._deckNum);
			Assert.Equal(new[] { 0, 1 }, Object.FindObjectsOfType<BtnMagic>().Select(b => b.GetIndex()).ToArray());

			// In battle the summon's button calls two zombies (minion 7, level 1's count) to our side, shows its
			// effect popup and cools down for 90 seconds.
			session.Run("key escape", "wait 0.5");
			int zombies = Minions(7, Defs.BTALLY_TYPE.ALLIANCE);
			session.Run("click BtnMagic#1._btn");
			Assert.Equal(zombies + 2, Minions(7, Defs.BTALLY_TYPE.ALLIANCE));
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.FX_MAGIC));
			Button(0, false);
			session.Run("wait 80");
			Button(0, false);
			Assert.True(MagicC.GetDegreeTime(0) <= 10);
			session.Run("wait 11");
			Button(0, true);

			// Clearing slot 1 costs 10 diamonds; its button goes.
			session.Run("click TopMenuMagic._btnRelease[1]", "wait 0.1", "click PopupMagicRelease._btnReleaseMagic", "wait 0.1");
			Assert.False(MagicC.IsOnDeck(1));
			Assert.Equal(diamonds - 660, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.Equal(new[] { 0 }, Object.FindObjectsOfType<BtnMagic>().Select(b => b.GetIndex()).ToArray());

			// A new start holds what the select popup saved: the unlock, the level, the bought slot.
			session.Restart();
			Assert.True(MagicC.IsOpened(1));
			Assert.Equal(1, MagicC.GetMagicLevel(0));
			Assert.Equal(1, MagicC.GetUnlocakMagicIndex());
		}
	}

	[Fact]
	public void ArrowRainHurtsTheEnemiesItHitsInAFloorBattle()
	{
		using (var session = new HostSession())
		{
			// A new player's first floor is fought until an enemy stands fighting (arrows aim ahead of a walking one);
			// then Arrow Rain (magic 1) is cast in the floor battle as its button casts it.
			session.Run("wait 2");
			HostSession.ReadTutorial();
			HostSession.ConfirmRewards();
			for (int i = 0; i < 300 && !Enemies().Any(m => m.Get_UnderAttacker() != null && m.GetOffsetVetor2() == Vector2.zero); i++) HostSession.Frame();
			Assert.Equal(TYPE_INGAME.STAGE, BTGameController.Instance.GetTypeIngame());
			BTBaseActor hero = BTGameController.Instance.GetHero();
			MagicC.ClickMagicButton(1);

			// Within 5 s an arrow lands: in the frame the caster becomes an enemy's attacker, the enemy loses most of the
			// level's attack (the sheet's 100, less a first-floor minion's defence), more than our minions' blows or a poison tick.
			bool hurt = false;
			for (int i = 0; i < 150 && !hurt; i++)
			{
				var before = Enemies().ToDictionary(m => m, m => new { hp = m.Get_CurrentHp().GetLongForSecure(), by = m.Get_UnderAttacker() });
				HostSession.Frame();
				hurt = before.Any(e => e.Value.by != hero && e.Key.Get_UnderAttacker() == hero && e.Value.hp - e.Key.Get_CurrentHp().GetLongForSecure() >= 50);
			}
			Assert.True(hurt);
		}
	}

	// The slotted magic of `index`: its button's state.
	static void Button(int index, bool on)
	{
		BtnMagic button = Object.FindObjectsOfType<BtnMagic>().Single(b => b.GetIndex() == index);
		Assert.Equal(on, button._btn.interactable);
	}

	// An undead enemy killed while Freeze (magic 3) holds it stays dead, even on the roll that raises an unfrozen one.
	[Fact]
	public void AnUndeadKilledFrozenDoesNotRiseAgain()
	{
		using (var session = new HostSession())
		{
			OpenMagicTab(session, "Warden");
			session.Run("key escape", "wait 20");
			foreach (BTMagicData magic in MagicC.GetAllMagicDatas()) magic.Open();
			// An enemy of the sheet's minion 3, undead, where the path ends.
			BTMinion undead = BTGameController.Instance.SpawnInstanceMinion(Defs.BTALLY_TYPE.ENEMY, new BTMinionData(BTGameController.Instance.GetSeqIdForEnemy(), 3, 1, 1), BTGameController.Instance.GetPosLast(0));
			Assert.Equal((int)Defs.SPECIES.UNDEAD, BTDataManager.Instance.GetMinionInfo(undead.GetIndex()).Species);
			MagicC.ClickMagicButton(3);
			session.Run("wait 0.2");
			Assert.True(undead.IsAlive());
			// The next random roll is one that raises an unfrozen undead (above 0 in -2..1).
			int seed = 0;
			do Random.InitState(++seed); while (Random.Range(-2f, 1f) <= 0);
			Random.InitState(seed);
			undead.MakeDie();
			Assert.False(undead.m_isRebirthing);
		}
	}

	[Fact]
	public void MorphTurnsTheStrongestEnemyIntoASheepForAWhileAndTeleportAndMorphCoolDown()
	{
		using (var session = new HostSession())
		{
			OpenMagicTab(session, "Shepherd");
			session.Run("key escape", "wait 5");
			foreach (BTMagicData magic in MagicC.GetAllMagicDatas()) magic.Open();

			// Morph (magic 8), cast as its button casts it: the strongest enemy leaves the field and a sheep (the
			// sheet's minion 107) of the enemy's side stands in its place until the spell ends.
			int enemies = Object.FindObjectsOfType<BTMinion>().Count(m => m.GetAllyIndex() == Defs.BTALLY_TYPE.ENEMY && m.IsAlive());
			Assert.True(enemies > 0);
			MagicC.ClickMagicButton(8);
			session.Run("wait 1");
			Assert.Equal(1, Minions(107, Defs.BTALLY_TYPE.ENEMY));
			session.Run("wait 10");
			Assert.Equal(0, Minions(107, Defs.BTALLY_TYPE.ENEMY));

			// Both cool down for their level's time (the sheet's 90 s at level 0), as the others do.
			MagicC.ClickMagicButton(7);
			session.Run("wait 1");
			Assert.InRange(MagicC.GetDegreeTime(7), 85, 90);
			Assert.InRange(MagicC.GetDegreeTime(8), 75, 80);

			// Cast again at a target that dies while the bolt falls: no sheep, and the spell ends at once.
			session.Run("wait 80");
			BTBaseActor target = null;
			for (int i = 0; i < 30 && !BTGameController.Instance.DetectStrongestEnemy_Global(BTGameController.Instance.GetHero(), out target); i++) session.Run("wait 1");
			Assert.NotNull(target);
			MagicC.ClickMagicButton(8);
			session.Run("wait 0.2");
			if (target.IsAlive()) ((BTMinion)target).MakeDie(true);
			session.Run("wait 1");
			Assert.Equal(0, Minions(107, Defs.BTALLY_TYPE.ENEMY));
			Assert.Null(Object.FindObjectOfType<MagicMorph>());
		}
	}
}
