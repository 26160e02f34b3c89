/*
 * Collects a player name for registration during the tutorial. Confirm checks the length locally
 * and sends the name through BTLambdaAPI. NotifyReq maps the reply code to a warning or, on
 * success, grants the starting rewards and closes the tutorial.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

using System.Collections.Generic;

public class BTInputName : MonoBehaviour {

	public InputField _ifName;
	public Button _btnConfirm;
	public Text _tWarnning;

	private BTTutorial _tuto;

	// Use this for initialization
	void Start () 
	{
		_tWarnning.gameObject.SetActive(false);

		_btnConfirm.onClick.RemoveAllListeners();
		_btnConfirm.onClick.AddListener(ClickConfirm);

		BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.REGISTER, gameObject);
	}

	public void Init(BTTutorial t)
	{
		_tuto = t;
	}

	void ClickConfirm()
	{
		string str = _ifName.text;
		int length = str.Length;
		// Length is counted in UTF-16 chars and must be 2 to 10 inclusive: "A" is rejected, "Abc"
		// is sent.
		if(length < 2 || length > 10)
		{
			_tWarnning.gameObject.SetActive(true);
			_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiLenNotAllow"); 

			return;
		}

		_tWarnning.gameObject.SetActive(false);

		BTLambdaAPI.Instance.CallStartRegist(str);
	}

	private void DoneGetIdName()
	{
		// Grants a forced rank-5 minion and 1000 medals, rebirths, closes the tutorial, then logs
		// the current floor and diamond count as an analytics event.
		int coinCount = 1000;
		BTGameController.Instance.m_myDeckC.AddMagicMinion_5Rank_Forcely();
		BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(coinCount));
		BTGameController.Instance.Rebirth();


		gameObject.SetActive(false);
		_tuto.CloseTuto();

		int stage = BTLocalUser.Instance.GetCurrentFloor();
		BTDouble coin = BTLocalUser.Instance.GetToken(TOKEN.DIAMOND);

		string facebookLogKey = "DoneStage50";    // 로그키 ( 기획 에서 결정 )
		Dictionary< string, object > parameters = new Dictionary< string, object >();
		parameters.Add ("stage", stage );
		parameters.Add ("coins", coin.GetLongForSecure());
		UnityEngine.Analytics.Analytics.CustomEvent(facebookLogKey, parameters ); 
	}

	public void NotifyReq(System.Collections.IDictionary dict)
	{
		// The dictionary must carry req and code entries convertible to int; any request other
		// than REGISTER shows the generic error.
		BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
		if(req == BT_REQUEST.REGISTER)
		{
			int code = System.Convert.ToInt32(dict["code"]);




			// Code 1 calls DoneGetIdName; 103 and 104 get their own messages, and every other code
			// gets the generic one.
			if(code == 103)      // +1자 입력 
			{
				_tWarnning.gameObject.SetActive(true);
				_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiLenNotAllow"); 
			}
			else if(code == 104)     // 닉네임 중복
			{
				_tWarnning.gameObject.SetActive(true);
				_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiNameDuplicate"); 
			}
			else if(code == 1)      // 완료 
			{
				DoneGetIdName();
			}
			else            // 그외 모든 에러
			{
				_tWarnning.gameObject.SetActive(true);
				_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiInpuNameError"); 
			}
		}
		else
		{
			_tWarnning.gameObject.SetActive(true);
			_tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiInpuNameError"); 
		}
	}

}
