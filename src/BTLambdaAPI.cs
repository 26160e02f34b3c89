using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Client of the game server, a singleton that outlives scene loads. Each Call* sends its request
/// at once and returns; the answer is handled on a later frame. Answers with a BT_REQUEST go to
/// NotifyReq(dict) of every object registered for it (dict["req"] holds the request), the others
/// go straight to the controllers that wait for them. A failed PvP, shop or rebirth answer goes to
/// the objects registered for BT_REQUEST.ERROR.
/// </summary>
public class BTLambdaAPI : MonoBehaviour {
	// Shown by BTSceneLoader when the first contact fails (its errorCode 1); the other handlers
	// show their catch-all message for ERROR_NET.
	private const int ERROR_NET = 99;
	private const string MSG_NET_ERROR = "Could not reach the server. Please check the network and try again.";

	/// <summary>
	/// Spent only after the server has accepted a doubled rebirth.
	/// </summary>
	private const int COST_REBIRTH_TWICE = 500;

	private static BTLambdaAPI instance = null;

	/// <summary>
	/// Listeners per request. A destroyed object compares equal to null and is dropped on the next
	/// Notify.
	/// </summary>
	private Dictionary<BT_REQUEST, List<GameObject>> _notifyObjects = new Dictionary<BT_REQUEST, List<GameObject>>();
	/// <summary>
	/// Requests still waiting behind the net loading popup. The popup closes only when this drops
	/// back to 0.
	/// </summary>
	private int _numNetLoading = 0;
	private GameServer.Server _server = new GameServer.Server();

	public static BTLambdaAPI Instance {
		get {
			// Created on first use. AddComponent runs Awake at once, so the new object is already
			// the instance and survives scene loads before this line assigns it again.
			if (instance == null) {
				GameObject obj = new GameObject("BTLambdaAPI");
				instance = obj.AddComponent<BTLambdaAPI>();
			}
			return instance;
		}
	}

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this) {
			Debug.LogError("A singleton already exists! Destroying new one.");
			// Only this component is removed; its GameObject stays.
			Destroy(this);
		}
	}

	/// <summary>
	/// Registering again, before or after the call, keeps one entry per object.
	/// </summary>
	public void RegistNotifyRequest(BT_REQUEST req, GameObject go) {
		List<GameObject> list;
		if (!_notifyObjects.TryGetValue(req, out list)) {
			list = new List<GameObject>();
			_notifyObjects.Add(req, list);
		}
		if (!list.Contains(go)) {
			list.Add(go);
		}
	}

	#region START
	public void CallStartFirst(string sign) {
		// Sent without the loading popup. Server time is set only on success, but listeners hear
		// either answer; a network failure here carries errorCode 1.
		Request("start_first", new Dictionary<string, object> { { "sign", sign }, { "ver", Application.version }, { "pid", BTLocalUser.Instance.GetPlaformId() } }, false, dict => {
			if (!dict.Contains("errorCode")) {
				SetServerTime(dict);
			}
			Notify(BT_REQUEST.START_FIRST, dict);
		});
	}

	public void CallStartStart() {
		Request("start_start", new Dictionary<string, object> { { "ver", Application.version } }, false, dict => {
			if (IsFailed(dict)) return;

			SetServerTime(dict);
			// Repair, then update, are checked before the PvP and user info, and either one stops
			// the rest of the answer.
			if (Convert.ToBoolean(dict["repair"])) {
				BTValueChangeDetector.Instance.HandleServerRepair();
				return;
			}
			if (Convert.ToBoolean(dict["update"])) {
				BTValueChangeDetector.Instance.HandleVersionUpdate();
				return;
			}

			BTGameController.Instance.m_pvpC.ResponseBojoStart(Convert.ToInt32(dict["ground"]), Convert.ToInt32(dict["rating"]));
			BTGameController.Instance.ResetUserInfo();
			if (Convert.ToInt32(dict["mailNum"]) > 0) {
				BTGameController.Instance.m_mailC.FlagNotifyNewMail();
			}
		});
	}

	/// <summary>
	/// On success (code 1) the server's uid and the name become the player's.
	/// </summary>
	public void CallStartRegist(string name) {
		Request("regist", new Dictionary<string, object> { { "name", name } }, true, dict => {
			// A failure answer carries code 99, or no code, never 1, so nothing is stored then.
			// Listeners hear both outcomes.
			if (dict.Contains("code") && Convert.ToInt32(dict["code"]) == 1) {
				BTLocalUser.Instance.SetUserId(Convert.ToString(dict["uid"]));
				BTLocalUser.Instance.SetName(name);
			}
			Notify(BT_REQUEST.REGISTER, dict);
		});
	}

	/// <summary>
	/// The server keeps the save made before the rebirth under a rebirth code. The answer pays the
	/// reward in medals (and takes the 500 diamonds of the doubled rebirth), then rebirths.
	/// </summary>
	public void CallStartRebirth(int floor, int reward, bool isDouble, int rebirthPoint, int minionMaxReinforce, int minionMaxLev, string saveBase64) {
		Dictionary<string, object> param = new Dictionary<string, object> {
			{ "floor", floor }, { "reward", reward }, { "double", isDouble }, { "point", rebirthPoint },
			{ "maxReinforce", minionMaxReinforce }, { "maxLev", minionMaxLev }, { "data", saveBase64 }, { "ver", 1 }
		};
		Request("rebirth", param, true, dict => {
			if (IsFailed(dict)) return;

			// isDouble is the caller's argument, not the server's. The save code is set before
			// Rebirth runs.
			int medals = Convert.ToInt32(dict["reward"]);
			if (isDouble) {
				BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(COST_REBIRTH_TWICE));
			}
			BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(medals));
			BTLocalUser.Instance.SetRebirthMedals_ForLogTemp(medals);
			// The running total grows by the same medals: a total of 1200 and 300 medals gives
			// 1500.
			BTLocalUser.Instance.SetArchievement_totalMedal(BTLocalUser.Instance.GetArchievement_totalMedal() + medals);
			BTLocalUser.Instance.SetTmpCode(Convert.ToString(dict["code"]));

			PopupManager.Instance.ClosePopupIfAlive(POPUP.REBIRTH);
			BTGameController.Instance.Rebirth();
		});
	}
	#endregion

	#region MAIL
	public void CallStartGetMail() {
		Request("get_mail", new Dictionary<string, object>(), true, dict => {
			if (!dict.Contains("errorCode")) {
				BTMailController mailC = BTGameController.Instance.m_mailC;
				// Cleared first so the list holds exactly the answer's mails. A mail without
				// token1 or value1 gets TOKEN.NONE and 0. A failed fetch leaves the earlier list
				// and flag untouched.
				mailC.ClearMail();
				foreach (object each in (IList)dict["mails"]) {
					IDictionary m = (IDictionary)each;
					TOKEN t1 = m.Contains("token1") ? (TOKEN)Convert.ToInt32(m["token1"]) : TOKEN.NONE;
					int v1 = m.Contains("value1") ? Convert.ToInt32(m["value1"]) : 0;
					mailC.AddMail(new BTMail(Convert.ToString(m["id"]), Convert.ToString(m["title"]), Convert.ToString(m["desc"]),
						(TOKEN)Convert.ToInt32(m["token0"]), Convert.ToInt32(m["value0"]), t1, v1,
						Convert.ToInt32(m["ctime"]), Convert.ToInt32(m["type"]), Convert.ToInt32(m["lver"])));
				}
				mailC.FlagLoadedMail();
			}
			Notify(BT_REQUEST.GET_MAIL, dict);
		});
	}

	/// <summary>
	/// The reward is paid (CheckDelMail) only once the server has given the mail up.
	/// </summary>
	public void CallStartTakeMail(string mailId) {
		Request("take_mail", new Dictionary<string, object> { { "mailId", mailId } }, true, dict => {
			if (!dict.Contains("errorCode")) {
				BTGameController.Instance.m_mailC.CheckDelMail(mailId);
				BTGameController.Instance.m_mailC.NotifyMailNum();
				// Persisted right after the reward is paid and the count is updated.
				BTLocalUser.Instance.SaveMB();
			}
			Notify(BT_REQUEST.TAKE_MAIL, dict);
		});
	}
	#endregion

	#region COUPON_SAVE_LOAD
	/// <summary>
	/// A coupon the server accepts pays its reward and becomes the last coupon before the popup
	/// hears of it.
	/// </summary>
	public void CallUseCoupon(string code) {
		Request("coupon", new Dictionary<string, object> { { "code", code } }, true, dict => {
			if (!dict.Contains("errorCode")) {
				// The value is read as an int, then widened to BTDouble.
				BTLocalUser.Instance.AddToken((TOKEN)Convert.ToInt32(dict["token"]), new BTDouble(Convert.ToInt32(dict["value"])));
				BTLocalUser.Instance.SetLastCoupon(code);
				BTLocalUser.Instance.SaveMB();
			}
			Notify(BT_REQUEST.COUPON_USE, dict);
		});
	}

	public void CallSave(string saveBase64) {
		Request("save", new Dictionary<string, object> { { "data", saveBase64 }, { "ver", 1 } }, true, dict => {
			if (!dict.Contains("errorCode")) {
				BTLocalUser.Instance.SetTmpCode(Convert.ToString(dict["code"]));
			}
			Notify(BT_REQUEST.SAVE, dict);
		});
	}

	public void CallLoad(string code) {
		Request("load", new Dictionary<string, object> { { "code", code } }, true, dict => Notify(BT_REQUEST.LOAD, dict));
	}

	public void CallLoadRebirth(string code) {
		Request("load_rebirth", new Dictionary<string, object> { { "code", code } }, true, dict => Notify(BT_REQUEST.LOAD, dict));
	}

	public void CallLoadUsed(string code) {
		// No loading popup, and the answer, failed or not, is dropped.
		Request("load_used", new Dictionary<string, object> { { "code", code } }, false, dict => { });
	}
	#endregion

	#region SHOP
	public void CallStartShopPayload(int shopIndex) {
		Request("shop_payload", new Dictionary<string, object> { { "shopIndex", shopIndex } }, true, dict => {
			if (IsFailed(dict)) {
				// A shop failure both reaches the ERROR listeners through IsFailed and shows the
				// common popup.
				PopupManager.Instance.Show(POPUP.COMMON, 0, 23);
				return;
			}
			Purchaser.Instance.BuyProductID(Convert.ToString(dict["payload"]), Convert.ToString(dict["productId"]));
		});
	}

	public void CallStartShopLog(string payload, string productId, string purchaseTime, bool isRestore) {
		Dictionary<string, object> param = new Dictionary<string, object> {
			{ "payload", payload }, { "productId", productId }, { "purchaseTime", purchaseTime }, { "restore", isRestore }
		};
		Request("shop_log", param, true, dict => {
			if (IsFailed(dict)) {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 23);
				return;
			}
			Purchaser.Instance.ProvideProductID(Convert.ToInt32(dict["shopIndex"]));
		});
	}
	#endregion

	#region PVP
	/// <summary>
	/// Sends the deck, and the abuse flag with its inventory log when one was found.
	/// </summary>
	public bool CallPvpEnter(string minions, string relics, string magics) {
		// The log is built only when the flag is non-zero; otherwise an empty string is sent.
		int abusing = BTLocalUser.Instance.GetAbusingFlag();
		Dictionary<string, object> param = new Dictionary<string, object> {
			{ "name", BTLocalUser.Instance.GetUserName() }, { "minions", minions }, { "relics", relics }, { "magics", magics },
			{ "abusing", abusing }, { "abusingLog", abusing != 0 ? BTGameController.Instance.m_pvpC.MakeAbusingLog() : string.Empty }
		};
		// True when the server answered. The handler still runs on a failure.
		return Request("pvp_enter", param, true, dict => {
			if (IsFailed(dict)) return;

			// An abuse verdict wins over a closed league. Only a plain answer updates PvP state.
			if (dict.Contains("abusing")) {
				BTValueChangeDetector.Instance.HandleDetectAbusing();
			}
			else if (dict.Contains("close")) {
				BTGameController.Instance.m_pvpC.ResponseLeagueClose();
			}
			else {
				BTGameController.Instance.m_pvpC.ResponsePVPEnter(Int(dict, "ground"), Int(dict, "rating"), Int(dict, "tickets"), Int(dict, "remainTime"),
					Int(dict, "secClose"), Int(dict, "win"), Int(dict, "lose"), Int(dict, "lver"));
			}
		});
	}

	public void CallPvpMatch(bool isForceChange, int numMatch) {
		Request("pvp_match", new Dictionary<string, object> { { "force", isForceChange }, { "numMatch", numMatch } }, true, dict => {
			if (IsFailed(dict)) return;

			BTGameController.Instance.m_pvpC.ResponsePVPMatch(Convert.ToString(dict["uid"]), Convert.ToString(dict["name"]), Int(dict, "ground"), Int(dict, "rating"),
				Int(dict, "winRating"), Int(dict, "loseRating"),
				Convert.ToString(dict["minions"]), Convert.ToString(dict["relics"]), Convert.ToString(dict["magics"]), Int(dict, "secClose"),
				Int(dict, "enemyWin"), Int(dict, "enemyLose"), Int(dict, "enemyLver"), Int(dict, "win"), Int(dict, "lose"));
		});
	}

	public void CallPvpStart() {
		Request("pvp_start", new Dictionary<string, object>(), true, dict => {
			if (IsFailed(dict)) return;

			BTGameController.Instance.m_pvpC.ResponsePVPStart(Int(dict, "tickets"), Int(dict, "remainTime"), Int(dict, "secClose"));
		});
	}

	public void CallPvpEnd(bool isVictory, string enemyUid, string enemyName, int enemyGround, int enemyRating) {
		Dictionary<string, object> param = new Dictionary<string, object> {
			{ "victory", isVictory }, { "enemyUid", enemyUid }, { "enemyName", enemyName }, { "enemyGround", enemyGround }, { "enemyRating", enemyRating }
		};
		Request("pvp_end", param, true, dict => {
			if (IsFailed(dict)) return;

			BTGameController.Instance.m_pvpC.ResponsePVPEnd(Convert.ToBoolean(dict["victory"]), Int(dict, "ground"), Int(dict, "rating"), Int(dict, "winRating"));
			BTGameController.Instance.ResetUserInfo();
		});
	}

	public bool CallPvpGetRecords() {
		return Request("pvp_records", new Dictionary<string, object>(), true, dict => {
			if (IsFailed(dict)) return;

			BTPVPController pvpC = BTGameController.Instance.m_pvpC;
			// Cleared only on success, so a failed fetch keeps the old records.
			pvpC.CleaRecords();
			foreach (object each in (IList)dict["records"]) {
				IDictionary r = (IDictionary)each;
				pvpC.AddRecord(new PvpRecord(Convert.ToString(r["id"]), Convert.ToString(r["enemyId"]), Convert.ToString(r["enemyName"]),
					Int(r, "enemyGround"), Int(r, "enemyRating"), Convert.ToBoolean(r["attack"]), Convert.ToBoolean(r["victory"]),
					Convert.ToBoolean(r["canMatch"]), Int(r, "diffTime"), Convert.ToBoolean(r["revenged"]), Convert.ToBoolean(r["revengeVictory"])));
			}
			pvpC.FlagLoadedRecord();
			pvpC.ResponsePvpRecord();
		});
	}

	public bool CallPvpGetRanking() {
		return Request("pvp_ranking", new Dictionary<string, object>(), true, dict => {
			if (IsFailed(dict)) return;

			BTPVPController pvpC = BTGameController.Instance.m_pvpC;
			pvpC.CleaRankings();
			foreach (object each in (IList)dict["rankings"]) {
				IDictionary r = (IDictionary)each;
				pvpC.AddRanking(new PvpRanking(Convert.ToString(r["uid"]), Convert.ToString(r["name"]), Int(r, "rating"), Int(r, "win"), Int(r, "lose")));
			}
			pvpC.FlagLoadedRanking();
			pvpC.ResponsePvpRanking(Int(dict, "ground"), Int(dict, "min"), Int(dict, "max"), Int(dict, "rewardDia"), Int(dict, "rewardHonor"));
		});
	}

	public void CallPvpMakeFullTicket() {
		Request("pvp_full_ticket", new Dictionary<string, object>(), true, dict => {
			if (IsFailed(dict)) return;

			BTGameController.Instance.m_pvpC.ResponsePvpMakeFullTicket(Int(dict, "ticket"));
		});
	}
	#endregion

	#region TRANSPORT
	/// <summary>
	/// Sends the request now and hands its answer to onAnswer on a later frame. When the server
	/// can't be reached it returns false, and onAnswer gets a failure (errorCode) all the same.
	/// </summary>
	private bool Request(string cmd, Dictionary<string, object> param, bool isNetLoading, Action<IDictionary> onAnswer) {
		// Written into the caller's dictionary, overwriting any "cmd" or "uid" it held.
		param["cmd"] = cmd;
		param["uid"] = BTLocalUser.Instance.GetUserId();

		string answer = null;
		try {
			// A throw from serialization or Send is logged and leaves answer null, which
			// HandleAnswer turns into a failure.
			answer = Send(JsonConvert.SerializeObject(param));
		}
		catch (Exception e) {
			Debug.LogWarning("BTLambdaAPI: " + cmd + " not sent: " + e.Message);
		}

		// Counted even when sending failed, since HandleAnswer always runs and decrements it.
		if (isNetLoading) {
			_numNetLoading++;
			PopupManager.Instance.ShowNetLoading();
		}
		StartCoroutine(HandleAnswer(cmd, answer, isNetLoading, onAnswer));
		return answer != null;
	}

	private string Send(string request) {
		return _server.Handle(request);
	}

	private IEnumerator HandleAnswer(string cmd, string answer, bool isNetLoading, Action<IDictionary> onAnswer) {
		// Waits one frame, so onAnswer never runs inside the Call*. A caller may therefore
		// register for NotifyReq right after calling.
		yield return null;

		if (isNetLoading) {
			// Decremented before onAnswer, so the popup still closes if the handler throws.
			_numNetLoading--;
			if (_numNetLoading == 0) {
				PopupManager.Instance.CloseNetLoading();
			}
		}

		// A null or non-object answer becomes a failure: errorCode 1 for start_first and 99
		// otherwise, with code 99 either way.
		IDictionary dict = MiniJSON.Json.Deserialize(answer) as IDictionary;
		if (dict == null) {
			dict = new Dictionary<string, object> {
				{ "errorCode", cmd == "start_first" ? 1 : ERROR_NET }, { "errorMsg", MSG_NET_ERROR }, { "code", ERROR_NET }
			};
		}
		onAnswer(dict);
	}

	private void Notify(BT_REQUEST req, IDictionary dict) {
		// Set before the listener check, so dict carries req even when there are no listeners.
		dict["req"] = (int)req;

		List<GameObject> list;
		if (!_notifyObjects.TryGetValue(req, out list)) {
			return;
		}
		list.RemoveAll(go => go == null);
		// Iterates a copy, so a listener may register during NotifyReq without breaking the loop.
		// DontRequireReceiver skips objects that have no NotifyReq.
		foreach (GameObject go in list.ToArray()) {
			go.SendMessage("NotifyReq", dict, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// An error answer to a call whose caller waits for no NotifyReq goes to the ERROR listeners.
	/// </summary>
	private bool IsFailed(IDictionary dict) {
		// The presence of errorCode alone marks a failure; its value is not checked.
		if (!dict.Contains("errorCode")) {
			return false;
		}
		Debug.LogWarning("BTLambdaAPI: server error " + dict["errorCode"]);
		Notify(BT_REQUEST.ERROR, dict);
		return true;
	}

	/// <summary>
	/// Formula.GetUnixTimeStampUTC subtracts the difference, so the game's clock follows the server's.
	/// </summary>
	private void SetServerTime(IDictionary dict) {
		// GetUnixTimeStampUTC already subtracts the stored difference, so adding it back gives the
		// device clock. With the device at 1000 and 10 stored, 990 + 10 = 1000; a server time of
		// 995 then stores 5.
		double localTime = Formula.GetUnixTimeStampUTC() + BTLocalUser.Instance.GetDiffUTC();
		// Truncated to whole seconds.
		BTLocalUser.Instance.SetDiffUTC((int)(localTime - Convert.ToDouble(dict["serverTime"])));
	}

	private static int Int(IDictionary dict, string key) {
		// For a Dictionary<string, object> read through IDictionary, a missing key yields null,
		// which Convert.ToInt32 turns into 0.
		return Convert.ToInt32(dict[key]);
	}
	#endregion
}
