using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// The map's treasure box and the attendance reward. A stage may put a box on the map; a tap on it (the
// camera turns the touch into a map point; the screen shows where, a drag pans the view) pays 15 s of the quests'
// income in gold, or 1 to 4 diamonds, once. The
// attendance button shows 15 s after its time has run out, pays 100 to 200 diamonds and comes back 4 h later, also
// while the game is closed.
[Collection("Engine")]
public class BoxAndAttendanceTests
{
	[Fact]
	public void ABoxFoundOnTheScreenAndDraggedToPaysGoldOrDiamondsOnceTapped()
	{
		using (var session = new HostSession())
		{
			bool sawGold = false, sawDia = false;
			for (int floor = 0; floor < 40 && !(sawGold && sawDia); floor++)
			{
				BTGameController.Instance.Test_SkipStage(1);
				session.Run("wait 3");
				BTBox box = UnityEngine.Object.FindObjectOfType<BTBox>();
				if (box == null || box._type == BoxController.BoxType.ADS) continue;
				// The screen shows where to tap it; a drag from the centre away from that point pans the view towards
				// the box: the map, and the box's point, move with the finger.
				Func<string, Vector2> point = s => new Vector2(float.Parse(s.Split(' ')[1], CultureInfo.InvariantCulture), float.Parse(s.Split(' ')[2], CultureInfo.InvariantCulture));
				Vector2 shown = point(session.BoxTap()), finger = (new Vector2(540, 960) - shown).normalized * 200;
				session.Run(string.Format(CultureInfo.InvariantCulture, "drag 540 960 {0:0} {1:0}", 540 + finger.x, 960 + finger.y));
				string tap = session.BoxTap();
				Vector2 moved = point(tap) - shown;
				Assert.InRange((moved.x * finger.x + moved.y * finger.y) / 200, 300, 1000);
				long gold = HostSession.Tokens(TOKEN.GOLD), dia = HostSession.Tokens(TOKEN.DIAMOND);
				if (box._type == BoxController.BoxType.GOLD)
				{
					// The coins fly for 2 s, then 15 s of 10 gold (no quest open) land; the battle's kills pay 10 each
					// meanwhile.
					sawGold = true;
					session.Run(tap, "wait 1.9");
					Assert.InRange(HostSession.Tokens(TOKEN.GOLD) - gold, 0, 140);
					gold = HostSession.Tokens(TOKEN.GOLD);
					session.Run("wait 0.2");
					Assert.InRange(HostSession.Tokens(TOKEN.GOLD) - gold, 150, 160);
				}
				else
				{
					sawDia = true;
					session.Run(tap, "wait 2");
					Assert.InRange(HostSession.Tokens(TOKEN.DIAMOND) - dia, 1, 4);
				}
				// The same box again: nothing more.
				gold = HostSession.Tokens(TOKEN.GOLD);
				dia = HostSession.Tokens(TOKEN.DIAMOND);
				session.Run(tap, "wait 2.1");
				Assert.InRange(HostSession.Tokens(TOKEN.GOLD) - gold, 0, 140);
				Assert.Equal(dia, HostSession.Tokens(TOKEN.DIAMOND));
			}
			Assert.True(sawGold && sawDia);
		}
	}

	[Fact]
	public void TheAttendanceRewardPaysDiamondsAndComesBackFourHoursLaterWhileTheGameIsClosed()
	{
		using (var session = new HostSession())
		{
			// A new player's time has run out: the button shows after the 15 s pause.
			GameObject button = BTGameController.Instance.m_boxC._attendRewardGO;
			session.Run("wait 14");
			Assert.False(button.activeSelf);
			session.Run("wait 1");
			Assert.True(button.activeSelf);

			// Its diamonds land with their effect, whose popup closes itself.
			long dia = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("click AttendReward", "wait 0.1");
			Assert.False(button.activeSelf);
			string shown = UnityEngine.Object.FindObjectOfType<PopupFxDailyReward>()._desc.text;
			Assert.Equal(dia, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("wait 2.5");
			long paid = HostSession.Tokens(TOKEN.DIAMOND) - dia;
			Assert.Contains(paid, new long[] { 100, 130, 150, 170, 200 });
			Assert.Equal(string.Format(HostSession.Text("uiDailyRewardDesc"), paid), shown);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupFxDailyReward>());

			// The next one is 4 h away, across starts: not after a minute closed, but after 4 h.
			session.RestartAfter(60);
			Assert.Equal(dia + paid, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("wait 20");
			Assert.False(BTGameController.Instance.m_boxC._attendRewardGO.activeSelf);
			session.RestartAfter(4 * 3600);
			session.Run("wait 15");
			Assert.True(BTGameController.Instance.m_boxC._attendRewardGO.activeSelf);
		}
	}
}
