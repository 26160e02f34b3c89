using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Achievements and leaderboards: the game signs the player in to the platform at the start, reports crossed
// achievement tiers and new best scores, and shows the platform's lists from the option popup. The platform's records
// of the player outlive a restart, and a tier it holds as done is not reported again.
[Collection("Engine")]
public class AchievementTests
{
	[Fact]
	public void ReinforcesARebirthAndAPvpWinReachTheSignedInPlayersAchievementsAndLeaderboards()
	{
		var log = new List<string>();
		Action<string> console = Engine.Log;
		Engine.Log = line => { log.Add(line); console(line); };
		try
		{
			using (var session = new HostSession())
			{
				// Signed in at the start: the platform's player is the game's.
				Assert.Equal("local-player", BTLocalUser.Instance.GetPlaformId());

				// The rebirth of the stage-50 tutorial, when the name is taken, reports this run's best floor (a cheat's 41).
				BTLocalUser.Instance.SetMaxThisTimeStage(41);
				session.Register("Achiever");

				// Ten reinforces of a deck minion cross the first tier.
				BTDeckController deckC = BTGameController.Instance.m_myDeckC;
				BTItem minion = deckC.GetAllItemList().First(i => i._isOnDeck);
				BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(1000000000));
				Assert.True(deckC.InforceMinionDeck(minion.GetId(), 10));
				Assert.Contains("Social.ReportProgress DoneAchievement:YOUR_ACHIEVEMENT_ID_REINFORCE_1", log);

				// A PvP won (with a deck reinforced for it): the new rating goes to the rating board.
				foreach (BTItem item in deckC.GetAllItemList())
					if (item._isOnDeck) Assert.True(deckC.InforceMinionDeck(item.GetId(), 50));
				session.Run("click BTFloorController._btnPvp", "wait 0.1");
				HostSession.ReadTutorial();
				session.Run("click BTPvpMain._btnMatch", "wait 0.1", "click PopupPvpMatch._btnStartPvp");
				for (int i = 0; i < 150 && PopupManager.Instance.FindShowedPopup(POPUP.WIN_PVP) == null; i++) session.Run("wait 1");
				int rating = BTGameController.Instance.m_pvpC._rating;
				Assert.True(rating > 0);

				// The option popup's buttons show the platform's lists.
				session.Run("wait 1", "key escape", "wait 0.5", "key escape", "wait 0.5", "click BTPvp.BtnClose", "wait 1", "click IngameOption", "wait 0.1");
				log.Clear();
				session.Run("click OptionShowAchievement", "click OptionShowLeaderBoard");
				Assert.Contains("  YOUR_ACHIEVEMENT_ID_REINFORCE_1 100%", log);
				Assert.Contains("  YOUR_LEADERBOARD_ID_MAXSTAGE 41", log);
				Assert.Contains("  YOUR_LEADERBOARD_ID_RATING " + rating, log);

				// After a restart the platform's list tells the game which tiers are done: one more reinforce, which
				// crosses none, reports none again.
				session.Restart();
				log.Clear();
				Assert.True(BTGameController.Instance.m_myDeckC.InforceMinionDeck(minion.GetId(), 1));
				Assert.DoesNotContain(log, line => line.Contains("DoneAchievement"));
			}
		}
		finally
		{
			Engine.Log = console;
		}
	}
}
