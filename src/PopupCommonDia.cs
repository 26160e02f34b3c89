/*
 * A diamond-cost confirmation popup shows a localized message from key uiPopup_dia plus the
 * PanelParam index, and shows the PanelParam value as the cost. Confirm is enabled only when the
 * user's diamond check for that cost passes, and it runs the caller's action. The parameterless
 * GoActive does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupCommonDia : MonoBehaviour, IPopup
{
	public int _popupIndex;	

	public Button _btnConfirm;

	public Text _desc;
	public Text _tCost;

	private void Awake()
	{
	}

	public void GoActive()
	{
		
	}

	public void GoActive(UnityAction action)
	{
		PanelParam param = GetComponent<PanelParam>();
		uint paramCost = param.GetParam();
		int paramIndex = param.GetParamIndex();		
		
		_desc.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiPopup_dia{0}", paramIndex));
		_tCost.text = string.Format("{0}", paramCost);

		// The uint cost is cast to int for the check. When the check fails, the cost turns red and
		// confirm is disabled, though its listener is still attached.
		bool isFull = BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, (int)paramCost);
		if(isFull)
		{
			_tCost.color = Color.white;
			_btnConfirm.interactable = true;
		}
		else
		{
			_tCost.color = Color.red;
			_btnConfirm.interactable = false;
		}		

		_btnConfirm.gameObject.SetActive(true);
		_btnConfirm.onClick.RemoveAllListeners();
		_btnConfirm.onClick.AddListener(action);		
	}	

	public enum DESC
	{
		DO_REFRESH_SHOP = 0,
		DO_AUTO_QUEST_DIA,
		MAKE_PVP_TICKET_FULL,
		MAKE_DUNGEON_TICKET_FULL,
		MAKE_DUNGEON_SEARCH_FORCE,
		DO_WITHDRAW_MEDAL,
		BUY_MINION_BY_DIA,
		BUY_RELIC_BY_DIA,
		OPEN_MAGIC,

		MAX,
	};	
}
