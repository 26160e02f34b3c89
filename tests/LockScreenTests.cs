using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The start's lock screens, raised by the game server's state: an app older than the server's minimum version, and
// the server under repair.
[Collection("Engine")]
public class LockScreenTests
{
	[Fact]
	public void AnOlderAppGetsTheUpdateScreenAndAServerUnderRepairStopsTheStartWithItsMessage()
	{
		using (var session = new HostSession())
		{
			// The main scene asks the server whether a registered player's app is still served.
			session.Register("Tester");
			SetServerState(session, "minVersion", "1.1");
			session.Restart();
			Assert.NotNull(Object.FindObjectOfType<GotoUpdate>());
			Assert.Equal(0f, Time.timeScale);
			session.Run("click GotoUpdate._btnGotoUpdate");
			Assert.Single(Engine.OpenedUrls);

			// Under repair the server refuses the first contact with its message, and the title goes no further.
			SetServerState(session, "repair", true);
			SetServerState(session, "repairMsg", "Back at noon.");
			Assert.False(Program.Execute("quit", TextWriter.Null));
			session.Boot();
			session.Run("wait 5");
			Assert.Equal("Title", Engine.ActiveSceneName);
			Assert.Contains("NetErrorStart: Back at noon.", session.Run("screen"));
		}
	}

	static void SetServerState(HostSession session, string key, JToken value)
	{
		string path = Path.Combine(session.ServerPath, "gameserver.json");
		JObject state = JObject.Parse(File.ReadAllText(path));
		state[key] = value;
		File.WriteAllText(path, state.ToString());
	}
}
