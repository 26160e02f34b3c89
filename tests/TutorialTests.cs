using System;
using UnityEngine;
using Xunit;

// The tutorials a new player sees: the welcome at the first start, and each tab's own on its first visit, read
// page by page; a read tutorial is done for good (saved) and pays its diamonds. (The stage-50 one, which asks for the
// name, is in ServerClientTests.)
[Collection("Engine")]
public class TutorialTests
{
	static BTTutorial Shown() { return UnityEngine.Object.FindObjectOfType<BTTutorial>(); }

	// The tutorials' reward popup, confirmed: its text, and the diamonds it paid.
	static long ConfirmReward()
	{
		PopupCommon popup = PopupManager.Instance.FindShowedPopup(POPUP.COMMON_STRICT).GetComponent<PopupCommon>();
		Assert.Equal(HostSession.Text("uiPopup51"), popup._desc.text);
		long dia = HostSession.Tokens(TOKEN.DIAMOND);
		popup._btnConfirm.onClick.Invoke();
		HostSession.Frame();
		Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.COMMON_STRICT));
		return HostSession.Tokens(TOKEN.DIAMOND) - dia;
	}

	[Fact]
	public void ANewPlayerIsWelcomedPageByPageAndEachTabExplainsItselfUntilReadForItsReward()
	{
		using (var session = new HostSession())
		{
			// The welcome, a second after the first floor starts: five pages, Continue on all but the last, Confirm on it.
			session.Run("wait 1");
			BTTutorial tutorial = Shown();
			for (int page = 0; page < 5; page++)
			{
				Assert.Equal(HostSession.Text("tuto_first_start_" + page), tutorial._tText.text);
				Assert.Equal(page < 4, tutorial._btnContinue.gameObject.activeSelf);
				Assert.Equal(page == 4, tutorial._btnConfirm.gameObject.activeSelf);
				if (page < 4) tutorial._btnContinue.onClick.Invoke();
			}
			tutorial._btnConfirm.onClick.Invoke();
			Assert.Null(Shown());
			Assert.True(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_GAME_START));
			Assert.Equal(500, ConfirmReward());

			// The minion tab explains itself, and gives 1000 gold at every visit until its tutorial is read.
			long gold = HostSession.Tokens(TOKEN.GOLD);
			session.Run("click TabStart.toggleMinion");
			Assert.Equal(gold + 1000, HostSession.Tokens(TOKEN.GOLD));
			session.Run("wait 0.1", "click TabStart.toggleInit", "click TabStart.toggleMinion");
			Assert.Equal(gold + 2000, HostSession.Tokens(TOKEN.GOLD));
			session.Run("wait 0.1");
			Assert.Equal(HostSession.Text("tuto_minion_0"), Shown()._tText.text);
			HostSession.ReadTutorial();
			Assert.True(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_MINION));
			Assert.Equal(500, ConfirmReward());
			session.Run("click TabStart.toggleInit", "click TabStart.toggleMinion", "wait 0.1");
			Assert.Equal(gold + 2000, HostSession.Tokens(TOKEN.GOLD));
			Assert.Null(Shown());

			// The dungeon tab is closed before the stage-50 tutorial: its refusal, and its tutorial waits.
			session.Run("click TabStart.toggleDungeon", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup36"), PopupManager.Instance.GetLastPopup().GetComponent<PopupCommon>()._desc.text);
			Assert.Null(Shown());
			Assert.False(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_DUNGEON));
			session.Run("key escape", "wait 0.5");

			// The shop's tutorial has no reward of its type, yet pays like the others.
			session.Run("click TabStart.toggleShop", "wait 0.1");
			Assert.Equal(HostSession.Text("tuto_first_shop_0"), Shown()._tText.text);
			HostSession.ReadTutorial();
			Assert.Equal(500, ConfirmReward());

			// A new start: no welcome again, and the read tabs stay quiet.
			session.Restart();
			session.Run("wait 2");
			Assert.Null(Shown());
			gold = HostSession.Tokens(TOKEN.GOLD);
			session.Run("click TabStart.toggleMinion", "wait 0.1", "click TabStart.toggleShop", "wait 0.1");
			Assert.Null(Shown());
			Assert.Equal(gold, HostSession.Tokens(TOKEN.GOLD));
		}
	}
}
