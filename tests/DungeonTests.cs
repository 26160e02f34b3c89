using UnityEngine;
using Xunit;

// The dungeon, the way a registered player runs it on the dungeon tab: a search opens a dungeon for a day and
// rests 8 hours; a stage of an open dungeon is entered with a ticket; its boss is fought for 150 s at most; a won
// fight spends the ticket, pays the dungeon's material and opens the next stage; tickets come back every 600 s.
[Collection("Engine")]
public class DungeonTests
{
	static BTDungeonController DungeonC { get { return BTGameController.Instance.m_dungeonC; } }

	static double Now { get { return Formula.GetUnixTimeStampUTC(); } }

	// The deck reinforced as the minion detail panel reinforces a minion, for the medals a long game earns.
	internal static void ReinforceDeck(int add)
	{
		BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(1000000000));
		foreach (BTItem item in BTGameController.Instance.m_myDeckC.GetAllItemList())
			if (item._isOnDeck) Assert.True(BTGameController.Instance.m_myDeckC.InforceMinionDeck(item.GetId(), add));
	}

	// The dungeon tab opened and its first tutorial read.
	static void OpenTab(HostSession session)
	{
		session.Run("click TabStart.toggleDungeon", "wait 0.1");
		HostSession.ReadTutorial();
	}

	// Stage `stage` (difficulty*10 + flag) of dungeon `num` chosen on its sub menu: its detail popup.
	static PopupDungeonDetail Detail(HostSession session, int num, int stage)
	{
		if (PopupManager.Instance.IsPopup()) session.Run("wait 0.3", "key escape");
		session.Run("call TabStart.Tab 2", "click MenuDungeon._btnDungeon[" + num + "]");
		// The sub menu opens at the difficulty reached; the arrows step to the stage's.
		for (int difficulty = DungeonC.GetDungeonProgress(num) / 10; difficulty != stage / 10; difficulty += difficulty < stage / 10 ? 1 : -1)
			session.Run(difficulty < stage / 10 ? "click SubMenuDungeon._btnDifficultyNext" : "click SubMenuDungeon._btnDifficultyPrev");
		session.Run("click DungeonBG._imgDungeons[" + stage % 10 + "]", "wait 0.1");
		return UnityEngine.Object.FindObjectOfType<PopupDungeonDetail>();
	}

	// Frames until the fight is over and its result popup shows.
	static void Fight(HostSession session)
	{
		for (int i = 0; i < 160 && PopupManager.Instance.FindShowedPopup(POPUP.WIN_DUNGEON) == null
			&& PopupManager.Instance.FindShowedPopup(POPUP.DEFEATED) == null; i++) session.Run("wait 1");
	}

	[Fact]
	public void ADungeonFoundBySearchIsEnteredWithATicketAndItsBossBeatenForItsMaterialAndTheNextStage()
	{
		using (var session = new HostSession())
		{
			session.Register("Delver");
			ReinforceDeck(50);
			OpenTab(session);

			// A new player holds one open dungeon; the search opens the next one and then rests.
			Assert.True(DungeonC.IsOpenDungeon(100));
			Assert.False(DungeonC.IsOpenDungeon(101));
			session.Run("click MenuDungeon._btnSearch", "wait 0.1");
			HostSession.ReadTutorial();
			Assert.True(DungeonC.IsOpenDungeon(101));
			Assert.InRange(DungeonC.GetDungeonEndTime(101) - Now, 24 * 3600 - 5, 24 * 3600);
			Assert.InRange(DungeonC.GetSearchEndTime() - Now, 8 * 3600 - 5, 8 * 3600);

			// Its first stage: the boss (the sheet's minion 85 at +5, a physical attacker) guards 10 of the dungeon's material.
			PopupDungeonDetail detail = Detail(session, 1, 0);
			Assert.Same(BTGameController.Instance.m_spriteProvider._iconAtkPhysic, detail._iconAtk.sprite);
			Assert.Contains("Dungeon Detail: " + HostSession.Text("m85") + " 0 (" + HostSession.Text("uiDifficulty0") + ") | +5 |", session.Run("screen"));
			Assert.Equal("10", detail._tReward.text);
			Assert.True(detail._btnEnter.interactable);
			long material = HostSession.Tokens(TOKEN.MATERIAL_1);
			Assert.Equal(1, HostSession.Tokens(TOKEN.DUNGEON_TICKET));

			// Entered: the loading panel, then the boss's map with the boss as the enemy's hero and its minions.
			session.Run("click PopupDungeonDetail._btnEnter", "wait 0.5");
			Assert.True(DungeonC._loading.gameObject.activeSelf);
			session.Run("wait 1.5");
			Assert.False(DungeonC._loading.gameObject.activeSelf);
			Assert.Equal(TYPE_INGAME.DUNGEON, BTGameController.Instance.GetTypeIngame());
			BTMinion boss = Assert.IsType<BTMinion>(BTGameController.Instance.GetEnemyHero());
			Assert.Equal(85, boss.GetIndex());
			Assert.True(DungeonC._dungeonIngame.gameObject.activeSelf);
			Assert.Equal(HostSession.Text("m85"), DungeonC._dungeonIngame._txtBoss.text);
			Assert.InRange(DungeonC.GetDungeonEndTime(3) - Now, 140, 150);	// the time limit (timer 3)

			// Won: the ticket is spent (its refill starts), the material paid, the next stage open.
			Fight(session);
			var win = PopupManager.Instance.FindShowedPopup(POPUP.WIN_DUNGEON).GetComponent<PopupWinDungeon>();
			Assert.Equal("10", win._txtDugeonReward.text);
			Assert.Equal(HostSession.Text("token_" + (int)TOKEN.MATERIAL_1), win._txtDugeonRewardName.text);
			Assert.Equal(material + 10, HostSession.Tokens(TOKEN.MATERIAL_1));
			Assert.Equal(0, HostSession.Tokens(TOKEN.DUNGEON_TICKET));
			Assert.InRange(DungeonC.GetTicketEndTime() - Now, 590, 600);
			Assert.Equal(1, DungeonC.GetDungeonProgress(1));
			session.Run("wait 1");
			Assert.Equal(TYPE_INGAME.STAGE, BTGameController.Instance.GetTypeIngame());
			Assert.False(DungeonC._dungeonIngame.gameObject.activeSelf);
			Assert.True(Detail(session, 1, 1)._btnEnter.interactable);
			Assert.False(Detail(session, 1, 2)._btnEnter.interactable);

			// The win saved the progress; the material, paid 1.2 s later, is saved when the next floor is reached.
			int floor = BTLocalUser.Instance.GetCurrentFloor();
			for (int i = 0; i < 60 && BTLocalUser.Instance.GetCurrentFloor() == floor; i++) session.Run("wait 2");

			// Closed for twenty minutes: the progress, the material and the open dungeons are kept, the ticket is back
			// (a start credits the ticket due at the refill's saved end time and one more for every full 600 s past it).
			session.RestartAfter(1200);
			Assert.Equal(1, DungeonC.GetDungeonProgress(1));
			Assert.Equal(material + 10, HostSession.Tokens(TOKEN.MATERIAL_1));
			Assert.True(DungeonC.IsOpenDungeon(101));
			Assert.True(DungeonC.GetIsSearchDungeon());
			Assert.Equal(1, HostSession.Tokens(TOKEN.DUNGEON_TICKET));
		}
	}

	[Fact]
	public void WithoutATicketOrWhileTheSearchRestsTheDungeonAsksForDiamonds()
	{
		using (var session = new HostSession())
		{
			session.Register("Miner");
			ReinforceDeck(50);
			OpenTab(session);
			session.Run("click MenuDungeon._btnSearch", "wait 0.1");
			HostSession.ReadTutorial();

			// While the search rests, a search costs 200 diamonds: of 450, twice; the third time the popup refuses.
			BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(450));
			for (int slot = 102; slot <= 104; slot++)
			{
				session.Run("click MenuDungeon._btnSearch");
				PopupCommonDia popup = UnityEngine.Object.FindObjectOfType<PopupCommonDia>();
				Assert.Equal("200", popup._tCost.text);
				session.Run("click PopupCommonDia._btnConfirm", "wait 0.1");
				Assert.Equal(slot < 104, DungeonC.IsOpenDungeon(slot));
				Assert.Equal(slot < 104, PopupManager.Instance.FindShowedPopup(POPUP.COMMON_DIAMOND) == null);
			}
			Assert.Equal(50, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("wait 0.3", "key escape");

			// The only ticket spent on a won fight, the next entry offers to fill the tickets for 20 diamonds each.
			Detail(session, 0, 0);
			session.Run("click PopupDungeonDetail._btnEnter", "wait 2");
			Fight(session);
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.WIN_DUNGEON));
			Assert.Equal(0, HostSession.Tokens(TOKEN.DUNGEON_TICKET));
			session.Run("wait 1");
			Detail(session, 0, 1);
			session.Run("click PopupDungeonDetail._btnEnter");
			Assert.Equal("20", UnityEngine.Object.FindObjectOfType<PopupCommonDia>()._tCost.text);
			session.Run("click PopupCommonDia._btnConfirm", "wait 0.1");
			Assert.Equal(1, HostSession.Tokens(TOKEN.DUNGEON_TICKET));
			Assert.Equal(30, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.False(DungeonC._loading.gameObject.activeSelf);
			session.Run("click PopupDungeonDetail._btnEnter", "wait 2");
			Assert.Equal(TYPE_INGAME.DUNGEON, BTGameController.Instance.GetTypeIngame());
		}
	}

	[Fact]
	public void AnAbandonedRunCostsNothingAndSearchAndOpenDungeonsRunOutWhileTheGameIsClosed()
	{
		using (var session = new HostSession())
		{
			session.Register("Quitter");
			OpenTab(session);
			session.Run("click MenuDungeon._btnSearch", "wait 0.1");
			HostSession.ReadTutorial();

			// Left through the exit button and its confirmation: a defeat, no ticket spent, no progress.
			Detail(session, 1, 0);
			session.Run("click PopupDungeonDetail._btnEnter", "wait 5", "click BTDungeonIngame._btnExit");
			PopupManager.Instance.FindShowedPopup(POPUP.COMMON).GetComponent<PopupCommon>()._btnConfirm.onClick.Invoke();
			session.Run("wait 1.5");
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.DEFEATED));
			Assert.Equal(TYPE_INGAME.STAGE, BTGameController.Instance.GetTypeIngame());
			Assert.Equal(1, HostSession.Tokens(TOKEN.DUNGEON_TICKET));
			Assert.Equal(0, DungeonC.GetDungeonProgress(1));

			// Eight hours later the search is free again; the dungeons stay open for their day, then close. (A timer that
			// ran out while the game was closed ends on the start's next second: the server's whole-second clock may set
			// the game's back by up to one.)
			session.RestartAfter(8 * 3600);
			session.Run("wait 1");
			OpenTab(session);
			Assert.False(DungeonC.GetIsSearchDungeon());
			long dia = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("click MenuDungeon._btnSearch", "wait 0.1");
			Assert.Equal(dia, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.True(DungeonC.IsOpenDungeon(100) && DungeonC.IsOpenDungeon(101) && DungeonC.IsOpenDungeon(102));
			session.RestartAfter(16 * 3600 + 60);
			session.Run("wait 1");
			OpenTab(session);
			Assert.False(DungeonC.IsOpenDungeon(100) || DungeonC.IsOpenDungeon(101));
			Assert.True(DungeonC.IsOpenDungeon(102));
			Assert.False(DungeonC._menuDungeon._imgDungeon[1].gameObject.activeSelf);
			Assert.True(DungeonC._menuDungeon._imgDungeon[2].gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheTenthStageWonOpensTheNextDifficulty()
	{
		using (var session = new HostSession())
		{
			session.Register("Climber");
			ReinforceDeck(100);
			OpenTab(session);

			// Stage after stage of the open dungeon, a ticket for each (as the refill for diamonds gives them).
			for (int stage = 0; stage < 10; stage++)
			{
				BTLocalUser.Instance.AddToken(TOKEN.DUNGEON_TICKET, new BTDouble(1));
				Detail(session, 0, stage);
				session.Run("click PopupDungeonDetail._btnEnter", "wait 2");
				Fight(session);
				Assert.True(PopupManager.Instance.FindShowedPopup(POPUP.WIN_DUNGEON) != null, "stage " + stage);
				session.Run("wait 1");
			}

			// The sub menu turns to the next difficulty, whose first stage is open and its second not.
			Assert.Equal(10, DungeonC.GetDungeonProgress(0));
			Assert.Equal(HostSession.Text("uiDifficulty1"), DungeonC._subMenumDungeon._tDifficulty.text);
			Assert.True(Detail(session, 0, 10)._btnEnter.interactable);
			Assert.False(Detail(session, 0, 11)._btnEnter.interactable);
		}
	}
}
