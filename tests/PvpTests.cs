using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The PvP league, the way a registered player plays it: the PvP button enters the league with the deck, the
// match button finds an opponent's deck, a ticket starts the fight against it (the PvP loading panel, then the
// battle), and its end is reported to the server, which answers the new rating; records and ranking come from it.
[Collection("Engine")]
public class PvpTests
{
	static BTPVPController PvpC { get { return BTGameController.Instance.m_pvpC; } }

	// The league entered through the PvP button (its first tutorial read). A league runs a week by the date (this
	// clock starts at the real one) and is closed its last hour (the lobby's close time stays 0): at a test's first
	// entry, one that closes within two hours is waited out.
	static void Enter(HostSession session, bool first)
	{
		session.Run("click BTFloorController._btnPvp", "wait 0.1");
		HostSession.ReadTutorial();
		if (first && PvpC._secCloseLeague <= 7200)
		{
			session.RestartAfter(PvpC._secCloseLeague + 3660);
			Enter(session, false);
		}
	}

	// Entered and an opponent matched.
	static void EnterAndMatch(HostSession session, bool first = false)
	{
		Enter(session, first);
		session.Run("click BTPvpMain._btnMatch", "wait 0.1");
	}

	// A fight started from the match popup and left through the exit button and its confirmation.
	static void StartAndLeave(HostSession session)
	{
		session.Run("click PopupPvpMatch._btnStartPvp", "wait 2", "click BTPvpIngame._btnExit");
		PopupManager.Instance.FindShowedPopup(POPUP.COMMON).GetComponent<PopupCommon>()._btnConfirm.onClick.Invoke();
		session.Run("wait 0.5");
	}

	[Fact]
	public void ANamedPlayerEntersWithItsDeckBeatsTheMatchedDeckAndGainsRatingARecordAndARank()
	{
		using (var session = new HostSession())
		{
			session.Register("Champion");
			DungeonTests.ReinforceDeck(50);

			// Entered: the league's main view with the player's name, no rating yet and five tickets.
			Enter(session, true);
			Assert.Contains("m_goLeague: " + HostSession.Text("uiLeagueTitle"), session.Run("screen"));
			Assert.Equal("Champion", PvpC._pvpMenu._pvpMain._tName.text);
			Assert.Equal("0", PvpC._pvpMenu._pvpMain._tRating.text);
			Assert.Equal("(5/5)", PvpC._pvpMenu._pvpMain._tTickets.text);

			// Matched: a league deck near the player's rating, shown beside the player's own deck.
			session.Run("click BTPvpMain._btnMatch", "wait 0.1");
			PopupPvpMatch match = PopupManager.Instance.FindShowedPopup(POPUP.PVP_MATCH).GetComponent<PopupPvpMatch>();
			string enemy = PvpC.GetLastEnemyName();
			Assert.Contains(enemy, new[] { "GoblinKing", "AshWarden" });
			Assert.Equal(enemy, match._tEnemyName.text);
			Assert.Equal("Champion", match._tUserName.text);
			Assert.NotEmpty(PvpC._pvpMinions);
			int[] enemyMinions = PvpC._pvpMinions.Select(m => m._index).ToArray();

			// Started with a ticket: the PvP loading panel, then the battle against that deck (and its magic).
			session.Run("click PopupPvpMatch._btnStartPvp");
			Assert.True(PvpC._loadingPvp.gameObject.activeSelf);
			session.Run("wait 0.1");
			Assert.Equal(4, PvpC._tickets);
			session.Run("wait 1.5");
			Assert.False(PvpC._loadingPvp.gameObject.activeSelf);
			Assert.Equal(TYPE_INGAME.PVP, BTGameController.Instance.GetTypeIngame());
			Assert.True(PvpC._pvpMenu._pvpIngame.gameObject.activeSelf);
			bool fielded = false;	// watched for 10 s: the deck's minions die as they come, so none may be left at its end
			for (int i = 0; i < 100; i++)
			{
				session.Run("wait 0.1");
				fielded |= UnityEngine.Object.FindObjectsOfType<BTMinion>().Any(m => m.GetAllyIndex() == Defs.BTALLY_TYPE.ENEMY && enemyMinions.Contains(m.GetIndex()));
			}
			Assert.True(fielded);
			Assert.True(PvpC._pvpEnemyMagicButtons[0].gameObject.activeSelf);

			// Won: the server's rating, 10 diamonds and 15 honor, the result popup.
			long dia = HostSession.Tokens(TOKEN.DIAMOND), honor = HostSession.Tokens(TOKEN.HONOR);
			for (int i = 0; i < 150 && PopupManager.Instance.FindShowedPopup(POPUP.WIN_PVP) == null; i++) session.Run("wait 1");
			PopupWinPvp win = PopupManager.Instance.FindShowedPopup(POPUP.WIN_PVP).GetComponent<PopupWinPvp>();
			int rating = PvpC._rating;
			Assert.InRange(rating, 5, 40);
			Assert.Equal("+" + rating, win._txtPvpReward.text);
			Assert.Equal(1, PvpC._ground);
			Assert.Equal(dia + 10, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.Equal(honor + 15, HostSession.Tokens(TOKEN.HONOR));
			session.Run("wait 1");
			Assert.Equal(TYPE_INGAME.STAGE, BTGameController.Instance.GetTypeIngame());
			Assert.Equal(rating.ToString(), PvpC._pvpMenu._pvpMain._tRating.text);

			// The record tab lists the won attack, the ranking tab the player among the league's decks.
			session.Run("wait 0.3", "key escape", "click TabPvp._toggle[2]", "wait 0.1");
			PvpRecord record = Assert.Single(PvpC._pvpRecords);
			Assert.True(record._isAttack && record._isVictory);
			Assert.Equal(enemy, record._enemyName);
			Assert.Contains(HostSession.Text("uiAttackVictory"), session.Run("screen"));
			Assert.False(PvpC.m_goLeague.activeSelf);
			session.Run("click TabPvp._toggle[1]", "wait 0.1");
			PvpRanking mine = PvpC._pvpRankings.Single(r => r._name == "Champion");
			Assert.Equal(rating, mine._rating);
			Assert.Equal(1, mine._winNum);

			// After a restart the head shows the rating the server keeps.
			session.Restart();
			session.Run("wait 0.1");
			Assert.Equal(rating, PvpC._rating);
			Assert.Equal(rating.ToString(), BTGameController.Instance._goUserInfo._tRating.text);
		}
	}

	[Fact]
	public void ALeftFightLosesRatingAndEmptyTicketsComeBackWithTimeOrForDiamonds()
	{
		using (var session = new HostSession())
		{
			session.Register("Leaver");
			DungeonTests.ReinforceDeck(50);
			EnterAndMatch(session, true);
			session.Run("click PopupPvpMatch._btnStartPvp", "wait 2");
			for (int i = 0; i < 150 && PopupManager.Instance.FindShowedPopup(POPUP.WIN_PVP) == null; i++) session.Run("wait 1");
			int rating = PvpC._rating;
			Assert.True(rating > 0);

			// Another opponent for 3 diamonds; left, the fight is lost: the server takes the match's rating.
			session.Run("wait 1", "key escape", "click BTPvpMain._btnMatch", "wait 0.1");
			string first = PvpC.GetLastEnemyName();
			long dia = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("click PopupPvpMatch._btnChange", "wait 0.1");
			Assert.NotEqual(first, PvpC.GetLastEnemyName());
			Assert.Equal(dia - 3, HostSession.Tokens(TOKEN.DIAMOND));
			// (Changed on until that is AshWarden, whose relics add to its minions' stats.)
			for (int i = 0; i < 15 && PvpC.GetLastEnemyName() != "AshWarden"; i++) session.Run("click PopupPvpMatch._btnChange", "wait 0.1");

			// With fewer than 3 diamonds the change is refused: the opponent and the diamonds stay.
			string second = PvpC.GetLastEnemyName();
			BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(2));
			session.Run("click PopupPvpMatch._btnChange", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup0"), PopupManager.Instance.GetLastPopup().GetComponent<PopupCommon>()._desc.text);
			Assert.Equal(second, PvpC.GetLastEnemyName());
			Assert.Equal(2, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("key escape", "wait 0.1");
			BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble((int)dia - 3));
			int loss = PvpC._loaseRating;
			StartAndLeave(session);
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.DEFEATED_PVP));
			// Its minions fought with each relic counted once: relic 5 (attack) at level 2 gives 7 + 1 * 2, relic 10
			// (melee hp) at level 1 gives 9 + 1.
			Assert.Equal(9, BTGameController.Instance.m_enemyC.GetEffectAtk(Defs.SPECIES.HUMAN, false));
			Assert.Equal(10, BTGameController.Instance.m_enemyC.GetEffectHP(Defs.SPECIES.HUMAN, false));
			Assert.Equal(Math.Max(0, rating - loss), PvpC._rating);
			Assert.Equal(TYPE_INGAME.STAGE, BTGameController.Instance.GetTypeIngame());
			Assert.Equal(3, PvpC._tickets);

			// The tickets spent, the match popup offers them back for 150 diamonds; ...
			for (int i = 0; i < 3; i++)
			{
				session.Run("wait 0.3", "key escape", "click BTPvpMain._btnMatch", "wait 0.1");
				StartAndLeave(session);
			}
			Assert.Equal(0, PvpC._tickets);
			session.Run("wait 0.3", "key escape", "click BTPvpMain._btnMatch", "wait 0.1", "click PopupPvpMatch._btnStartPvp");
			Assert.Equal("150", UnityEngine.Object.FindObjectOfType<PopupCommonDia>()._tCost.text);
			Assert.NotEqual(TYPE_INGAME.PVP, BTGameController.Instance.GetTypeIngame());

			// ... or, closed for half an hour after the first fight, one has come back.
			session.RestartAfter(1800);
			EnterAndMatch(session);
			Assert.Equal(1, PvpC._tickets);
			Assert.InRange(PvpC.GetTicketRemainTime(), 1500, 1800);
			dia = HostSession.Tokens(TOKEN.DIAMOND);
			StartAndLeave(session);
			session.Run("wait 0.3", "key escape", "click BTPvpMain._btnMatch", "wait 0.1", "click PopupPvpMatch._btnStartPvp",
				"click PopupCommonDia._btnConfirm", "wait 0.1");
			Assert.Equal(5, PvpC._tickets);
			Assert.Equal(dia - 150, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("click PopupPvpMatch._btnStartPvp", "wait 2");
			Assert.Equal(TYPE_INGAME.PVP, BTGameController.Instance.GetTypeIngame());
			Assert.Equal(4, PvpC._tickets);
		}
	}
}
