using System;
using System.IO;
using UnityEngine;
using Xunit;

// BTLambdaAPI, the game's server client, with the game server stand-in behind it, run the way the host runs the
// game: the answers reach the objects registered for them on a later frame, and the callers' own handlers take
// success and error.
[Collection("Engine")]
public class ServerClientTests
{
	[Fact]
	public void AnAnswerReachesEveryObjectRegisteredForItOnALaterFrameAndNoOther()
	{
		using (var session = new HostSession())
		{
			// Two name inputs of the stage-50 tutorial (each registers for REGISTER in Start, the second once more)
			// and the coupon popup, registered for COUPON_USE, whose NotifyReq shows its warning on any answer.
			BTInputName a = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Tutorial/InputName"))).GetComponent<BTInputName>();
			BTInputName b = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Tutorial/InputName"))).GetComponent<BTInputName>();
			PopupManager.Instance.Show(POPUP.OPTION_COUPON, 0, 0);
			HostSession.Frame();
			BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.REGISTER, b.gameObject);
			PopupOptionCoupon coupon = UnityEngine.Object.FindObjectOfType<PopupOptionCoupon>();
			Assert.False(coupon._tWarnning.gameObject.activeSelf);

			// A bot of the server's league holds this name. The answer is not there inside the call; the net
			// loading overlay waits for it.
			a._ifName.text = "GoblinKing";
			a._btnConfirm.onClick.Invoke();
			Assert.False(a._tWarnning.gameObject.activeSelf);
			Assert.False(b._tWarnning.gameObject.activeSelf);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupNetLoading>());

			HostSession.Frame();
			Assert.True(a._tWarnning.gameObject.activeSelf);
			Assert.Equal(HostSession.Text("uiNameDuplicate"), a._tWarnning.text);
			Assert.True(b._tWarnning.gameObject.activeSelf);
			Assert.Equal(HostSession.Text("uiNameDuplicate"), b._tWarnning.text);
			Assert.False(coupon._tWarnning.gameObject.activeSelf);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupNetLoading>());
			Assert.Equal("770414", BTLocalUser.Instance.GetUserId());
		}
	}

	[Fact]
	public void ANameIsRegisteredThroughTheStage50TutorialAndATooLongOneIsRefused()
	{
		using (var session = new HostSession())
		{
			// The first tutorial is read, then the stage-50 one, whose last page asks for the name.
			session.Run("wait 2");
			HostSession.ReadTutorial();
			BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_STAGE50, 0f);
			HostSession.Frame();
			HostSession.ReadTutorial();
			BTInputName input = UnityEngine.Object.FindObjectOfType<BTInputName>();
			long medals = HostSession.Tokens(TOKEN.MEDAL);

			// Eleven letters are one too many: the popup warns and the server is not asked.
			session.Run("type BTInputName._ifName Elevenchars", "click BTInputName._btnConfirm", "wait 1");
			Assert.Equal(HostSession.Text("uiLenNotAllow"), input._tWarnning.text);
			Assert.False(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50));

			session.Run("type BTInputName._ifName Tester", "click BTInputName._btnConfirm");
			HostSession.Frame();
			// The server's uid and the name are the player's; the tutorial pays its medals and is done.
			Assert.NotEqual("770414", BTLocalUser.Instance.GetUserId());
			Assert.Equal("Tester", BTLocalUser.Instance.GetUserName());
			Assert.True(BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50));
			Assert.Equal(medals + 1000, HostSession.Tokens(TOKEN.MEDAL));
		}
	}

	[Fact]
	public void ACouponPaysItsRewardOnceAndAUsedOrUnknownCodeReachesThePopupsErrors()
	{
		using (var session = new HostSession())
		{
			PopupManager.Instance.Show(POPUP.OPTION_COUPON, 0, 0);
			HostSession.Frame();
			PopupOptionCoupon popup = UnityEngine.Object.FindObjectOfType<PopupOptionCoupon>();
			// The keypad's keys append to the coupon buffer; the confirm button sends 8 characters.
			Action<string> use = code =>
			{
				foreach (char c in code) session.Run("click PopupOptionCoupon.Key_" + c);
				popup._btnConfirm.onClick.Invoke();
				HostSession.Frame();
			};

			long dia = HostSession.Tokens(TOKEN.DIAMOND);
			foreach (char c in "WELCOME1") session.Run("click PopupOptionCoupon.Key_" + c);
			popup._btnConfirm.onClick.Invoke();
			Assert.Equal(dia, HostSession.Tokens(TOKEN.DIAMOND));
			HostSession.Frame();
			Assert.Equal(dia + 100, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.Equal(string.Format(HostSession.Text("uiCouponGet"), 100, HostSession.Text("token_" + (int)TOKEN.DIAMOND)), popup._tWarnning.text);
			Assert.Equal("WELCOME1", BTLocalUser.Instance.GetLastCoupon());
			Assert.Equal("WELCOME1", popup._lastCoupon.text);
			Assert.Equal(string.Empty, popup._currCoupon.text);

			long medals = HostSession.Tokens(TOKEN.MEDAL);
			use("SOULGIFT");
			Assert.Equal(medals + 500, HostSession.Tokens(TOKEN.MEDAL));

			// Used already by this player (the server's error 2), and a code the server doesn't hold (error 0).
			use("WELCOME1");
			Assert.Equal(HostSession.Text("uiAlreadyUsedCoupon"), popup._tWarnning.text);
			session.Run("click PopupOptionCoupon.KeyReset");
			use("NOPE1234");
			Assert.Equal(HostSession.Text("uiCouponError0"), popup._tWarnning.text);
			Assert.Equal(dia + 100, HostSession.Tokens(TOKEN.DIAMOND));

			// After a restart the reward is still in the save, and the server still knows the code was used.
			session.Restart();
			Assert.Equal(dia + 100, HostSession.Tokens(TOKEN.DIAMOND));
			PopupManager.Instance.Show(POPUP.OPTION_COUPON, 0, 0);
			HostSession.Frame();
			popup = UnityEngine.Object.FindObjectOfType<PopupOptionCoupon>();
			use("WELCOME1");
			Assert.Equal(HostSession.Text("uiAlreadyUsedCoupon"), popup._tWarnning.text);
			Assert.Equal(dia + 100, HostSession.Tokens(TOKEN.DIAMOND));
		}
	}
}
