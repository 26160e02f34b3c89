using System;
using System.IO;
using UnityEngine;
using Xunit;

// Save code / load code: the option popup's save button uploads the save (SAVELOAD_1) to the server for a code;
// the load button's keypad sends a code back, the answer overwrites the save, saving stops, and the next start plays
// the loaded progress. Run the way the host runs the game: typed commands on the popups' buttons.
[Collection("Engine")]
public class SaveCodeTests
{
	// The stage-50 tutorial (ServerClientTests takes it from the start) unlocks the online options: a name registered
	// with the server and the tutorial's flag.
	internal static void Unlock(HostSession session)
	{
		BTLambdaAPI.Instance.CallStartRegist("Tester");
		HostSession.Frame();
		BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		BTLocalUser.Instance.SaveMB();
	}

	// Option button, then one of its buttons (their scripts wire them in Start, a frame after the popup opens).
	internal static void Option(HostSession session, string button)
	{
		session.Run("click IngameOption", "wait 0.1", "click " + button, "wait 0.1");
	}

	internal static void TypeCode(HostSession session, string code)
	{
		session.Run("click PopupOptionLoad.KeyReset");
		foreach (char c in code) session.Run("click PopupOptionLoad.Key_" + c);
	}

	internal static string Shown(POPUP popup)
	{
		GameObject go = PopupManager.Instance.FindShowedPopup(popup);
		return go == null ? null : go.GetComponent<PopupCommon>()._desc.text;
	}

	static int Floor() { return BTLocalUser.Instance.GetCurrentFloor(); }

	[Fact]
	public void ASaveCodeBringsTheSavedProgressBackOnTheNextStartAndIsUsedOnce()
	{
		using (var session = new HostSession())
		{
			Unlock(session);
			string gold = BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData();
			Option(session, "OptionShowSave");
			PopupOptionSave save = UnityEngine.Object.FindObjectOfType<PopupOptionSave>();
			session.Run("click PopupOptionSave._btnConfirm");
			Assert.False(save._btnConfirm.interactable);
			session.Run("wait 0.1");
			string code = BTLocalUser.Instance.GetTmpCode();
			Assert.Equal(8, code.Length);
			Assert.Equal(code, save._tCode.text);
			session.Run("key Escape", "wait 0.4", "key Escape", "wait 0.4");

			// Played on: floors further, autosaved. Then the code is typed on the load popup's keypad.
			BTGameController.Instance.Test_SkipStage(5);
			session.Run("wait 1");
			Assert.Equal(6, Floor());
			Option(session, "OptionShowLoad");
			PopupOptionLoad load = UnityEngine.Object.FindObjectOfType<PopupOptionLoad>();
			TypeCode(session, code);
			Assert.Equal(code, load._currCode.text);
			session.Run("click PopupOptionLoad._btnConfirm", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup58"), Shown(POPUP.COMMON));
			Assert.False(load._btnClose.interactable);
			// Saving stops until the restart: the floor reached now is not kept.
			BTGameController.Instance.Test_SkipStage(3);
			session.Run("wait 1");

			session.Restart();
			Assert.Equal(1, Floor());
			Assert.Equal(gold, BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData());
			Assert.Equal("Tester", BTLocalUser.Instance.GetUserName());
			Assert.True(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50));

			// The server took the code as used: a second load is refused (56) and changes nothing.
			Option(session, "OptionShowLoad");
			TypeCode(session, code);
			session.Run("click PopupOptionLoad._btnConfirm", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup56"), Shown(POPUP.COMMON));
			Assert.True(UnityEngine.Object.FindObjectOfType<PopupOptionLoad>()._btnConfirm.interactable);
		}
	}

	[Fact]
	public void SaveIsLockedBeforeStage50AndAShortOrUnknownCodeIsRefused()
	{
		using (var session = new HostSession())
		{
			Option(session, "OptionShowSave");
			Assert.Equal(HostSession.Text("uiPopup" + (int)COMMON_POP.LOCK), Shown(POPUP.COMMON));
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.SAVE));
			session.Run("key Escape", "wait 0.4", "key Escape", "wait 0.4");

			// Loading needs no stage 50. Fewer than 8 characters never reach the server (54); a code the server
			// doesn't hold is its error 1 (55).
			Option(session, "OptionShowLoad");
			TypeCode(session, "ABC123");
			session.Run("click PopupOptionLoad._btnConfirm");
			Assert.Equal(HostSession.Text("uiPopup54"), Shown(POPUP.COMMON));
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupNetLoading>());
			session.Run("key Escape", "wait 0.4");
			TypeCode(session, "ZZZZ9999");
			session.Run("click PopupOptionLoad._btnConfirm", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup55"), Shown(POPUP.COMMON));
			Assert.Equal(0, PlayerPrefs.GetInt(MBPrefsKey.IMTMP_0, 0));
			BTGameController.Instance.Test_SkipStage(2);
			session.Run("wait 1");
			session.Restart();
			Assert.Equal(3, Floor());
		}
	}

	[Fact]
	public void ARebirthsCodeTurnsTheLoadPopupToItsRebirthFormAndBringsBackTheProgressBeforeTheRebirth()
	{
		using (var session = new HostSession())
		{
			// A rebirth at floor 36 leaves the save made before it on the server under a code.
			Unlock(session);
			BTGameController.Instance.Test_SkipStage(35);
			session.Run("wait 1", "call BTFloorController.ClickRebirthButton", "wait 0.1",
				"click PopupRebirth._btnRebirth", "wait 1");
			Assert.Equal(1, Floor());
			string code = BTLocalUser.Instance.GetTmpCode();
			Assert.Equal(8, code.Length);

			// The plain load hears it is a rebirth code: the keypad is cleared, the rebirth button replaces confirm.
			Option(session, "OptionShowLoad");
			PopupOptionLoad load = UnityEngine.Object.FindObjectOfType<PopupOptionLoad>();
			TypeCode(session, code);
			session.Run("click PopupOptionLoad._btnConfirm", "wait 0.1");
			Assert.Equal(HostSession.Text("uiLoadOptionRebirth"), load._tTitle.text);
			Assert.Equal(string.Empty, load._currCode.text);
			Assert.False(load._btnConfirm.gameObject.activeSelf);
			Assert.True(load._btnConfirmRebirth.gameObject.activeSelf);

			TypeCode(session, code);
			session.Run("click PopupOptionLoad._btnConfirmRebirth", "wait 0.1");
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.LOAD_COMPLETE));
			// The load-complete popup can't be closed: Back ends the game once it has been open for half a second.
			session.Run("key Escape");
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.LOAD_COMPLETE));
			session.Run("wait 0.5");
			Assert.False(Program.Execute("key Escape", TextWriter.Null));

			session.Start();
			Assert.Equal(36, Floor());
		}
	}
}
