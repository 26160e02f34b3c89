/*
 * A shop purchase popup shows the item chosen by the PanelParam index through its localized name,
 * icon and description, with the PanelParam value as the cost. Buy runs the caller's action. For
 * items 10 and 11, the description's placeholder is filled with the quest controller's per-second
 * reward times 300 or 6000.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupItemPurchase : MonoBehaviour, IPopup
{
	public Image _imgItem;
	public Text _tItemName;
	public Text _tItemDesc;
	public Text _tItemCost;
	public Button _btnBuy;

	private bool _isStarted;
	public int _popupIndex;

	void Awake()
	{
		_isStarted = false;		
	}

	public void GoActive()
	{
	}

	public void GoActive(UnityAction action)
	{		
		PanelParam param = GetComponent<PanelParam>();
		uint itemCost = param.GetParam();
		int itemIndex = param.GetParamIndex();
		if(!_isStarted)
		{
			_isStarted = true;
		}

		_tItemName.text = BTDataManager.Instance.GetLocalizedString("shop" + itemIndex);
		_tItemCost.text = string.Format("{0}", itemCost);
		// Listeners are cleared first so repeated openings don't stack buy actions.
		_btnBuy.onClick.RemoveAllListeners();
		_btnBuy.onClick.AddListener(action);

		_imgItem.sprite = BTGameController.Instance.m_spriteProvider._iconShop[itemIndex];
		_tItemDesc.text = BTDataManager.Instance.GetLocalizedString("shopDesc" + itemIndex);
		if(itemIndex == 10)
		{
			//dirty num magic
			BTDouble num = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
			// For example, a per-second reward of 12 shows 3600 in the description's first
			// placeholder.
			num.Multiple(300);
			_tItemDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", itemIndex)), num.GetStringNum());
		}
		else if(itemIndex == 11)
		{
			//dirty num magic
			BTDouble num = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
			// For example, a per-second reward of 12 shows 72000.
			num.Multiple(6000);
			_tItemDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", itemIndex)), num.GetStringNum());
		}
		else
		{
			_tItemDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", itemIndex));
		}
	}
}
