using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The local save: the legacy save SAVELOAD_0 (im_0.dat, through SF) and its temporary save imtmp_0.dat, read at
// the start (BTLocalUser.LoadMB) when there is no current save im_1.dat or the flag "imtmp_0" is set. The current save
// SAVELOAD_1 across a restart is FloorBattleTests'.
[Collection("Engine")]
public class SaveLoadTests
{
	static string Path(string file) { return System.IO.Path.Combine(Application.persistentDataPath, file); }

	// What the save holds of the player, read back from BTLocalUser.
	static string State()
	{
		BTLocalUser u = BTLocalUser.Instance;
		return string.Join(" | ", u.GetToken(TOKEN.DIAMOND).GetData(), u.GetToken(TOKEN.MEDAL).GetData(), u.GetToken(TOKEN.MATERIAL_2).GetData(),
			u.GetCurrentFloor(), u.GetMaxThisTimeStage(), u.GetUserName(), u.GetLastCoupon(), u.GetSubToken(SUB_TOKEN.INVEN_MINION),
			u.GetNumBuyShopItem(6), u.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50), u._gearRelics[1]._statusGear);
	}

	[Fact]
	public void TheLegacySaveReadsBackWhatItWroteAndIsReadAtTheStartWhenThereIsNoCurrentSave()
	{
		using (var session = new HostSession())
		{
			BTLocalUser user = BTLocalUser.Instance;
			user.AddToken(TOKEN.DIAMOND, new BTDouble(1234));
			user.AddToken(TOKEN.MEDAL, new BTDouble(77));
			user.AddToken(TOKEN.MATERIAL_2, new BTDouble(9));
			user.SetCurrentFloor(12);
			user.SetMaxThisTimeStage(12);
			user.SetName("Legacy");
			user.SetLastCoupon("WELCOME1");
			user.AddSubToken(SUB_TOKEN.INVEN_MINION);
			user.SetNumBuyShopItem(6, 2);
			user.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
			user.AssignGearRelic(1, STATUS_GEAR.OPEN, 0);
			string saved = State();
			var minions = BTGameController.Instance.m_myDeckC.GetAllItemList().Select(m => m.GetId()).OrderBy(id => id).ToArray();

			bool ok;
			string code = SAVELOAD_0.SaveUserData(out ok, true);
			Assert.True(ok);
			// The file is the code's bytes, passed through SF: no plain FlatBuffers save.
			byte[] file = File.ReadAllBytes(Path("im_0.dat"));
			Assert.Equal(Convert.FromBase64String(code), file);
			Assert.False(FB_BT_SAVE.Save.SaveBufferHasIdentifier(new FlatBuffers.ByteBuffer(file)));

			// A new player's profile (ResetUser leaves the slot levels and shop counts to InitAll), then the load.
			user.ResetUser();
			user.AssignSubToken(SUB_TOKEN.INVEN_MINION, 0);
			user.SetNumBuyShopItem(6, 0);
			Assert.NotEqual(saved, State());
			Assert.True(SAVELOAD_0.LoadUserData());
			Assert.Equal(saved, State());
			Assert.Equal(minions, user.GetLoadedMinionData().Select(m => m.GetId()).OrderBy(id => id).ToArray());

			// Without im_1.dat the next start plays im_0.dat; its autosave writes im_1.dat, read from then on.
			File.Delete(Path("im_1.dat"));
			session.Restart();
			Assert.Equal(saved, State());
			Assert.Equal(minions, BTGameController.Instance.m_myDeckC.GetAllItemList().Select(m => m.GetId()).OrderBy(id => id).ToArray());
			Assert.False(File.Exists(Path("im_1.dat")));
			BTGameController.Instance.Test_SkipStage(1);
			session.Run("wait 1");
			Assert.True(File.Exists(Path("im_1.dat")));
			File.Delete(Path("im_0.dat"));
			session.Restart();
			Assert.Equal(13, BTLocalUser.Instance.GetCurrentFloor());
			Assert.Equal("Legacy", BTLocalUser.Instance.GetUserName());
		}
	}

	[Fact]
	public void ALegacyCodeIsPlayedFromTheTemporarySaveUntilTheFirstAutosave()
	{
		using (var session = new HostSession())
		{
			SaveCodeTests.Unlock(session);
			BTGameController.Instance.Test_SkipStage(7);
			session.Run("wait 1");
			BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(500));
			string dia = BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData();
			// A save code of the game's earlier version: the legacy save, sent as version 0.
			bool ok;
			string data = SAVELOAD_0.SaveUserData(out ok, true);
			string answer = new GameServer.Server().Handle(JsonConvert.SerializeObject(new { cmd = "save", uid = BTLocalUser.Instance.GetUserId(), data = data, ver = 0 }));
			string code = (string)JObject.Parse(answer)["code"];

			BTGameController.Instance.Test_SkipStage(3);
			session.Run("wait 1");
			Assert.Equal(11, BTLocalUser.Instance.GetCurrentFloor());
			SaveCodeTests.Option(session, "OptionShowLoad");
			SaveCodeTests.TypeCode(session, code);
			session.Run("click PopupOptionLoad._btnConfirm", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup58"), SaveCodeTests.Shown(POPUP.COMMON));
			Assert.Equal(1, PlayerPrefs.GetInt(MBPrefsKey.IMTMP_0, 0));
			Assert.Equal(Convert.FromBase64String(data), File.ReadAllBytes(Path("imtmp_0.dat")));

			// Started again: the code's progress, though im_1.dat still holds floor 11.
			session.Restart();
			Assert.Equal(8, BTLocalUser.Instance.GetCurrentFloor());
			Assert.Equal(dia, BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData());
			Assert.True(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50));
			// The first autosave moves it to im_1.dat and clears the flag.
			BTGameController.Instance.Test_SkipStage(1);
			session.Run("wait 1");
			Assert.Equal(0, PlayerPrefs.GetInt(MBPrefsKey.IMTMP_0, 1));
			session.Restart();
			Assert.Equal(9, BTLocalUser.Instance.GetCurrentFloor());
			Assert.Equal(dia, BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData());
		}
	}
}
