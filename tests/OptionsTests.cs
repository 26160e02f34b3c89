using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The options: the main screen's option button opens PopupOption with its buttons; the language list and its
// confirm popup; sound; my info; the contact and community links.
[Collection("Engine")]
public class OptionsTests
{
	[Fact]
	public void AChosenLanguageIsConfirmedEndsTheGameAndItsStringsAreShownOnTheNextStart()
	{
		using (var session = new HostSession())
		{
			string saveFile = Path.Combine(Application.persistentDataPath, "im_1.dat");
			BTLocalUser.Instance.SaveMB();
			byte[] saved = File.ReadAllBytes(saveFile);
			Assert.Equal("Language", HostSession.Text("uiLanguage"));

			// The option popup's language button opens the language list.
			session.Run("click IngameOption", "wait 0.1", "click OptionShowLanguage", "wait 0.1");
			CellLanguage[] cells = UnityEngine.Object.FindObjectsOfType<CellLanguage>();
			Assert.Equal(new[] { "한국어", "日本語", "中文(繁体)", "English" }, cells.Select(c => c._tLang.text).ToArray());
			Assert.Equal(new[] { false, false, false, true }, cells.Select(c => c._imgSelected.gameObject.activeSelf).ToArray());

			session.Run("click CellLanguage#2._btn", "wait 0.1");
			Assert.Equal("日本語", UnityEngine.Object.FindObjectOfType<PopupSelectLanguage>()._tLang.text);
			session.Run("click PopupSelectLanguage._btn");
			Assert.Equal((int)LANGUAGE.JAPAN, PlayerPrefs.GetInt("lang"));
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.LOAD_COMPLETE));
			// Saving has stopped; the load-complete popup ends the game after 3 s.
			BTLocalUser.Instance.SaveMB();
			Assert.Equal(saved, File.ReadAllBytes(saveFile));
			Assert.False(Program.Execute("wait 3.1", TextWriter.Null));

			session.Start();
			Assert.Equal("言語", HostSession.Text("uiLanguage"));
			session.Run("click IngameOption", "wait 0.1", "click OptionShowLanguage", "wait 0.1");
			Assert.Equal("言語", UnityEngine.Object.FindObjectOfType<PopupOptionLanguage>()._tTitle.text);
			cells = UnityEngine.Object.FindObjectsOfType<CellLanguage>();
			Assert.Equal(new[] { false, true, false, false }, cells.Select(c => c._imgSelected.gameObject.activeSelf).ToArray());
		}
	}

	[Fact]
	public void SoundIsMutedAcrossARestartMyInfoIsLockedBeforeStage50AndTheLinksOpen()
	{
		using (var session = new HostSession())
		{
			session.Run("click IngameOption", "wait 0.1", "click OptionToggleSound");
			Assert.True(AudioListener.pause);
			Assert.Equal(1, PlayerPrefs.GetInt("IsSoundMute"));
			// A new process starts with sound; the game's start mutes it again.
			AudioListener.pause = false;
			session.Restart();
			Assert.True(AudioListener.pause);
			session.Run("click IngameOption", "wait 0.1");
			Assert.True(UnityEngine.Object.FindObjectOfType<OptionToggleSound>().GetComponent<Toggle>().isOn);
			session.Run("click OptionToggleSound");
			Assert.False(AudioListener.pause);
			Assert.Equal(0, PlayerPrefs.GetInt("IsSoundMute"));

			// My info and the user id wait for stage 50.
			Assert.Equal(string.Empty, UnityEngine.Object.FindObjectOfType<PopupOption>()._tUid.text);
			session.Run("click OptionShowMyInfo", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup" + (int)COMMON_POP.LOCK), SaveCodeTests.Shown(POPUP.COMMON));
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.OPTION_INFO));
			session.Run("key Escape", "wait 0.4", "key Escape", "wait 0.4");
			SaveCodeTests.Unlock(session);
			string uid = BTLocalUser.Instance.GetUserId();
			SaveCodeTests.Option(session, "OptionShowMyInfo");
			Assert.Equal(uid, UnityEngine.Object.FindObjectOfType<PopupOption>()._tUid.text);
			PopupOptionInfo info = UnityEngine.Object.FindObjectOfType<PopupOptionInfo>();
			Assert.Contains("Tester", info._tName.text);
			Assert.Contains(uid, info._tId.text);
			session.Run("key Escape", "wait 0.4");

			// Contact: a mail to support with the player's id and name; community: the page for the language.
			session.Run("click OptionShowContact", "wait 0.1", "click PopupPrivacyMail._btnConfirm");
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.PRIVACY_POPUP));
			string mail = Engine.OpenedUrls.Last();
			Assert.StartsWith("mailto:support@gamestudio.example?subject=", mail);
			Assert.Contains(uid, mail);
			Assert.Contains("Tester", mail);
			session.Run("click OptionShowCommunity");
			Assert.Equal("https://social.example/GamePage", Engine.OpenedUrls.Last());
		}
	}
}
