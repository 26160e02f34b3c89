using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// BTLambdaAPI, the game's server client, with the game server stand-in behind it: the answers reach the
// objects registered for them on a later frame, and the callers' own handlers take success and error.
[Collection("Engine")]
public class ServerClientTests
{
	// A fresh start: no objects, a new persistent data folder (so a new server file), and the PopupManager
	// with the net-loading overlay that the waiting calls show.
	static void NewGame()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
		Engine.RegisterPrefab("UI/Popup/NetLoading", () => Engine.Build("NetLoading", typeof(Image), typeof(PopupNetLoading)));
		Engine.Build("PopupManager", typeof(PopupManager));
	}

	static void Frame() { Engine.Step(1f / 30f); }

	[Fact]
	public void AnAnswerReachesEveryObjectRegisteredForItOnALaterFrameAndNoOther()
	{
		NewGame();
		bool throws = Engine.ThrowExceptions;
		Engine.ThrowExceptions = true;
		try
		{
			// Two name inputs (each registers for REGISTER in Start, the second once more) and the
			// coupon popup, registered for COUPON_USE, whose NotifyReq shows its warning on any answer.
			BTInputName a = Engine.Build<BTInputName>("InputName A");
			BTInputName b = Engine.Build<BTInputName>("InputName B");
			PopupOptionCoupon coupon = Engine.Build<PopupOptionCoupon>("Option Coupon");
			Frame();
			BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.REGISTER, b.gameObject);
			coupon._tWarnning.gameObject.SetActive(false);

			// A bot of the league holds this name.
			a._ifName.text = "GoblinKing";
			a._btnConfirm.onClick.Invoke();
			string duplicate = BTDataManager.Instance.GetLocalizedString("uiNameDuplicate");
			Assert.False(a._tWarnning.gameObject.activeSelf);
			Assert.False(b._tWarnning.gameObject.activeSelf);
			Assert.True(PopupManager.Instance.GetComponentInChildren<PopupNetLoading>(true).gameObject.activeSelf);

			Frame();
			Assert.True(a._tWarnning.gameObject.activeSelf);
			Assert.Equal(duplicate, a._tWarnning.text);
			Assert.True(b._tWarnning.gameObject.activeSelf);
			Assert.Equal(duplicate, b._tWarnning.text);
			Assert.False(coupon._tWarnning.gameObject.activeSelf);
			Assert.False(PopupManager.Instance.GetComponentInChildren<PopupNetLoading>(true).gameObject.activeSelf);
			Assert.Equal("770414", BTLocalUser.Instance.GetUserId());
		}
		finally
		{
			Engine.ThrowExceptions = throws;
		}
	}
}
