/*
 * A general message popup takes its text from a localized key built from the PanelParam index, and
 * sets up its confirm and cancel buttons from the PanelParam type value. The parameterless
 * GoActive changes the buttons only for the confirm-only type, where confirm closes the top popup.
 * The overload that takes an action also handles YES_NO and attaches the caller's action to
 * confirm. The nested DESC and TYPE enums give names to these index and type values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupCommon : MonoBehaviour, IPopup
{
	public int _popupIndex;	

	public Button _btnConfirm;
	public Button _btnCancel;

	public Text _desc;

	private void Awake()
	{
	}

	public void GoActive()
	{
		// The PanelParam on the same object is expected. Its type value picks the button layout
		// and its index picks the message; for example, index 3 reads key uiPopup3.
		PanelParam param = GetComponent<PanelParam>();
		uint paramType = param.GetParam();
		int paramIndex = param.GetParamIndex();		
		
		_desc.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiPopup{0}", paramIndex));
		if(paramType == (uint)TYPE.ONLY_CONFIRM)
		{
			_btnConfirm.gameObject.SetActive(true);
			_btnCancel.gameObject.SetActive(false);
			// Listeners are cleared before one is added, so repeated GoActive calls on this object
			// don't stack confirm handlers.
			_btnConfirm.onClick.RemoveAllListeners();
			_btnConfirm.onClick.AddListener(() => { PopupManager.Instance.CloseLastPopup(); });
		}
	}

	public void GoActive(UnityAction action)
	{
		PanelParam param = GetComponent<PanelParam>();
		uint paramType = param.GetParam();
		int paramIndex = param.GetParamIndex();		
		
		_desc.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiPopup{0}", paramIndex));
		// YES_NO shows both buttons and ONLY_CONFIRM shows only confirm, and both attach the given
		// action directly. Closing the popup is therefore left to that action. Any other type
		// leaves the buttons as they were.
		if(paramType == (uint)TYPE.YES_NO)
		{
			_btnConfirm.gameObject.SetActive(true);
			_btnCancel.gameObject.SetActive(true);
			_btnConfirm.onClick.RemoveAllListeners();
			_btnConfirm.onClick.AddListener(action);
		}
		else if(paramType == (uint)TYPE.ONLY_CONFIRM)
		{
			_btnConfirm.gameObject.SetActive(true);
			_btnCancel.gameObject.SetActive(false);
			_btnConfirm.onClick.RemoveAllListeners();
			_btnConfirm.onClick.AddListener(action);
		}
	}	

	/// <summary>
	/// Members count up from 0, so a member whose value is n reaches key uiPopup{n} when it is used
	/// as the index. Inserting a member shifts every later value and the text it reaches. MAX
	/// equals the number of members before it.
	/// </summary>
	public enum DESC
	{
		NOT_ENOUGH_DIA = 0,	
		NOT_ENOUGH_MEDAL,	
		NOT_ENOUGH_MATERIAL,		
		NOT_SELECT_ANY_MAGIC,		
		NO_EMPTY_MINION_SLOT,		
		NO_EMPTY_RELIC_SLOT,
		
		WILL_YOU_SEE_ADS_AND_REFRESH_SHOP,
		FULL_DECK_MINION,
		FULL_DECK_RELIC,		
		FULL_INVEN_MINION,
		FULL_INVEN_RELIC,
		WILL_YOU_SEE_ADS_AND_GET_DIA,

		WILL_YOU_FINISH_PVP,
		WILL_YOU_FINISH_DUNGION,
		CONNECTLESS_NETWORK,
		CONNECTLESS_NETWORK_BUT_PVP_VICTORY,
		CANNOT_MATCH_PVP,

		NETWORK_IS_NOT_STABLE,
		NETWORK_IS_NOT_STABLE_BUT_PVP_VICTORY,

		CHECK_SETTING_IF_NOT_AVAILABLE_IAP,
		LOCK_RELIC_SLOT,		
		CLOSE_LEAGUE,
		ERROR_BUY_PRODUCT_ID,
		ERROR_BUY_NOT_INITIALIZED,
		ERROR_BUY_EXCEPTION_DURING_BUY,
		ERROR_PURCHASE_EXISTING_PENDING,
		ERROR_PURCHASE_PAYMENT_DECLINED,
		ERROR_PURCHASE_PRODUCT_UNAVAILABLE,
		ERROR_PURCHASE_PURCHASING_UNAVAILABLE,
		ERROR_PURCHASE_SIGNATURE_INVALID,
		ERROR_PURCHASE_USER_CANCEL,
		ERROR_PURCHASE_UNKNOWN,
		ERROR_PURCHASE_INIT_NO_PRODUCTS_AVAILABLE,
		ERROR_PURCHASE_INIT_UNAVAILABLE,
		ERROR_PURCHASE_INIT_UNKNOWN,
		PVP_NOT_ALLOW_UNTIL_ONE_REBIRTH,
		NOT_ALLOW_UNTIL_ONE_REBIRTH,
		RELIC_NOT_ALLOW_UNTIL_ONE_REBIRTH,
		MAGIC_NOT_ALLOW_UNTIL_ONE_REBIRTH,
		NOT_ENOUGH_STAGE,
		UNKNOWN_SERVER_ERROR,
		NOT_ALLOW_SHOP_BEFORE_STAGE50,
		REALLY_SELL_MINION,
		REALLY_SELL_RELIC,
		YOU_OPEN_ALL_DUNGEON,
		NOT_ALLOW_SHOP_DURING_BETA,
		AWS_TIMEOUT,
		AWS_UNKNOWN_ERROR,
		NOT_AUTH_GOOGLE,
		NOT_AUTH_IOS,
		NOT_ALLOW_FUNC_UNTIL_STAGE50,
		REWARD_DIA_700,

		SAVE_ERROR_0,
		SAVE_ERROR_1,

		TOO_SHORT_LOAD_CODE,
		NOT_EXIST_CODE,
		ALREADY_USED_CODE,
		ERROR_LOAD_CODE,
		WAIT_FOR_OVERWRITE_DATA,
		CLOSE_LEAGUE_YOU_CAN_PVP_BUT_NOT_RECORD,
		REINFORCE_ZERO,
		NOT_ENOUGH_HONOR,

		DESC_GOLD_NUMBER,

		FAIL_SAVE,

		YOU_BLOCK,

		MAX,
	};

	/// <summary>
	/// These values are compared against the PanelParam type: ONLY_CONFIRM is 0 and YES_NO is 1, so
	/// MAX is 2.
	/// </summary>
	public enum TYPE
	{
		ONLY_CONFIRM = 0,
		YES_NO,
		MAX,	
	};
}
