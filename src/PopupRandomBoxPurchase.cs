/*
 * Fills a shop purchase popup through GoActive(action): PanelParam supplies the price and the shop
 * index, which select the name, icon and description. The buy button is bound to the given action.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRandomBoxPurchase : MonoBehaviour, IPopup {
	public Image _imgItem;
	public Text _tItemName;
	public Text _tItemDesc;
	public Text _tItemCost;
	public Button _btnBuy;

	private bool _isStarted = false;

	void Awake() {
		_isStarted = false;
	}

	public void GoActive() {
		
	
	}

	public void GoActive(UnityEngine.Events.UnityAction action) {
		PanelParam param = this.GetComponent<PanelParam>();
		// The price comes from the param value, and the index picks the localized strings and the
		// sprite.
		uint cost = param.GetParam();
		int itemIndex = param.GetParamIndex();

		if (_isStarted == false) {
			_isStarted = true;

		}

		_tItemName.text = BTDataManager.Instance.GetLocalizedString("shop" + itemIndex);
		_tItemCost.text = string.Format("{0}", cost);

		// Existing listeners are removed first so that reopening the popup does not stack purchase
		// handlers.
		_btnBuy.onClick.RemoveAllListeners();
		_btnBuy.onClick.AddListener(action);

		_imgItem.sprite = BTGameController.Instance.m_spriteProvider._iconShop [itemIndex];

		_tItemDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", itemIndex));
	}
}
