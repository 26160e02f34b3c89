using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stage battle and floor progression, run the way `dotnet run --project host` runs it: the host's scene and
// prefab tables, typed commands, the screen as text. A new user starts, reads the intro, arrives in UI10, the first
// floor is fought until it is won, kills pay gold, the next floor loads; after quitting and starting again the floor
// and the gold are still there (the autosave, SAVELOAD_1).
[Collection("Engine")]
public class FloorBattleTests
{
	static int Floor(string screen) { return int.Parse(Regex.Match(screen, @"_panelHead: STAGE (\d+)").Groups[1].Value); }

	static string Gold(string screen) { return Regex.Match(screen, @"GOLD: (\S+)").Groups[1].Value; }

	[Fact]
	public void FirstFloorIsWonForGoldAndTheNextFloorIsKeptAcrossARestart()
	{
		// The server answers START_FIRST; a new user gets the intro, whose last page loads UI10.
		using (var session = new HostSession())
		{
			Assert.True(session.SawIntro);
			string screen = session.Run("screen");
			Assert.Equal(1, Floor(screen));
			Assert.Equal("100", Gold(screen));

			// Our portal's minions fight the first floor's minions until the enemy portal falls: the curtain closes,
			// the next floor loads with its map, portals and enemies.
			for (int i = 0; i < 60 && Floor(screen) == 1; i++) screen = session.Run("wait 5", "screen");
			Assert.True(Floor(screen) == 2, screen);
			session.Run("wait 5");
			Assert.Equal(2, BTLocalUser.Instance.GetCurrentFloor());
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<BTMap>());
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<BTPortal>().Length);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<BTMinion>(), m => m.GetAllyIndex() == Defs.BTALLY_TYPE.ALLIANCE);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<BTMinion>(), m => m.GetAllyIndex() == Defs.BTALLY_TYPE.ENEMY);
			BTDouble gold = new BTDouble(BTLocalUser.Instance.GetToken(TOKEN.GOLD));
			Assert.True(new BTDouble(100).IsLess(gold), "kills pay gold: " + gold.GetStringNum());

			// A new start: no intro again, UI10 with the floor and the gold the floor change saved.
			session.Restart();
			Assert.False(session.SawIntro);
			screen = session.Run("screen");
			Assert.Equal(2, Floor(screen));
			BTDouble kept = BTLocalUser.Instance.GetToken(TOKEN.GOLD);
			Assert.True(new BTDouble(100).IsLess(kept) && kept.IsLessEqual(gold), "gold kept: " + kept.GetStringNum());
			Assert.Equal(kept.GetStringNum(), Gold(screen));
		}
	}
}
