/*
 * Renders one shop item slot. ResetData activates the slot, stores the BTShopData and calls
 * RefreshDisplay, which builds the name, description, icon, the purchase button for the cost type,
 * the sold-out state, the event badge and the tip popup. Clear empties and hides the slot. Some
 * item indexes get special text: 6 to 9 show a bonus from the purchase count, and 10 and 11 fill a
 * reward amount into their description. Items 0, 3 and 10 gate their ad button on a cooldown. Each
 * purchase button calls the shop controller's StartShop with the item index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellShopPart : MonoBehaviour {

	public	BTShopData	_shopData;
	public	Image	_img;
	public	Text	_tName;
	public	Text	_tDesc;
	public	Button	_btnDia;
	public	Text	_tbtnCostDia;
	public	Button	_btnAds;
	public	Text	_tbtnAds;
	public	Button	_btnHonor;
	public	Text	_tHonor;
	public	Button	_btnDiaDesc;
	public	Text	_tbtnDescDiaDesc;
	public	Text	_tbtnCostDiaDesc;
	public	Button	_btnCash;
	public	Text	_tbtnCostCash;
	public	Image	_imgSoldOut;

	public	Button		_btnTip;
	public	Image		_tip;
	public	Button		_btnTipClose;
	public	Text		_tTip;

	public	Image		_imgEvent;
	public	Sprite		_spriteOnePlusOne;
	public	Sprite		_spriteJustOneChance;

	void		Awake() {
	
	}

	public		void	ResetData(BTShopData shopData) {
		gameObject.SetActive(true);
		_shopData = shopData;

		RefreshDisplay();
	}

	void		RefreshDisplay() {
		// Items 6 and 8 show 10% per purchase (3 buys → "+30%"), 7 shows the raw count ("+3"), and
		// 9 shows 2% per buy with no plus sign (3 → "6%"); zero buys shows just the name.
		if (_shopData._index == 6) {
			int iBuy = BTLocalUser.Instance.GetNumBuyShopItem(_shopData._index);
			int iBuyPer = iBuy * 10;
			if (iBuy == 0) {
				_tName.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)));
			}else {
				_tName.text = string.Format("{0} <color=#851111FF>+{1}%</color>", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)), iBuyPer);
			}
		}else if (_shopData._index == 7) {
			int iBuy = BTLocalUser.Instance.GetNumBuyShopItem(_shopData._index);
			if (iBuy == 0) {
				_tName.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)));
			}else {
				_tName.text = string.Format("{0} <color=#851111FF>+{1}</color>", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)), iBuy);
			}
		}else if (_shopData._index == 8) {
			int iBuy = BTLocalUser.Instance.GetNumBuyShopItem(_shopData._index);
			int iBuyPer = iBuy * 10;
			if (iBuy == 0) {
				_tName.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)));
			}else {
				_tName.text = string.Format("{0} <color=#851111FF>+{1}%</color>", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)), iBuyPer);
			}
		}else if (_shopData._index == 9) {
			int iBuy = BTLocalUser.Instance.GetNumBuyShopItem(_shopData._index);
			int iBuyPer = iBuy * 2;
			if (iBuy == 0) {
				_tName.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)));
			}else {
				_tName.text = string.Format("{0} <color=#851111FF>{1}%</color>", BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index)), iBuyPer);
			}
		}else {
			_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", _shopData._index));
		}

		if (_shopData._index == 10) {
			// The amount is the quest controller's per-second reward × 300 for item 10, or × 6000
			// for item 11, placed into {0} of the localized description.
			BTDouble dPer = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
			dPer.Multiple(300);

			_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", _shopData._index)), dPer.GetStringNum());
		}else if (_shopData._index == 11) {
			BTDouble dPer = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
			dPer.Multiple(300 * 20);

			_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", _shopData._index)), dPer.GetStringNum());
		}else {
			_tDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", _shopData._index));
		}

		// Captured by the button listeners below.
		int shopIndex = _shopData._index;

		// The shop index indexes _iconShop directly.
		_img.sprite = BTGameController.Instance.m_spriteProvider._iconShop[shopIndex];
		// All buttons and the sold-out image are hidden first, so only the branch for this cost
		// type turns one back on in a reused slot.
		_btnAds.gameObject.SetActive(false);
		_btnDia.gameObject.SetActive(false);
		_btnDiaDesc.gameObject.SetActive(false);
		_btnCash.gameObject.SetActive(false);
		_btnHonor.gameObject.SetActive(false);
		_imgSoldOut.gameObject.SetActive(false);
		_btnHonor.gameObject.SetActive(false);
		switch (_shopData._costType) {
		case SHOP_COST_TYPE.ADS:
			_btnAds.gameObject.SetActive(true);
			_btnAds.onClick.RemoveAllListeners();
			_btnAds.onClick.AddListener(() => {
				BTGameController.Instance.m_shopC.StartShop(shopIndex);
			});

			// Items 0, 3 and 10 query GetUpgradeRemainTime with 121, 122 and 123. A positive
			// remainder disables the button and shows it as H:M:S; otherwise the "showAds" label
			// is shown. Other ad items keep their earlier interactable state and text.
			if (shopIndex == 0) {
				int remain = BTGameController.Instance.m_shopC.GetUpgradeRemainTime(121);
				if (remain > 0) {
					_btnAds.interactable = false;
					_tbtnAds.text = BTFormatter.GetFormatedTimeHMS(remain);
				}else {
					_btnAds.interactable = true;
					_tbtnAds.text = BTDataManager.Instance.GetLocalizedString("showAds");
				}
			}else if (shopIndex == 3) {
				int remain = BTGameController.Instance.m_shopC.GetUpgradeRemainTime(122);
				if (remain > 0) {
					_btnAds.interactable = false;
					_tbtnAds.text = BTFormatter.GetFormatedTimeHMS(remain);
				}else {
					_btnAds.interactable = true;
					_tbtnAds.text = BTDataManager.Instance.GetLocalizedString("showAds");
				}
			}else if (shopIndex == 10) {
				int remain = BTGameController.Instance.m_shopC.GetUpgradeRemainTime(123);
				if (remain > 0) {
					_btnAds.interactable = false;
					_tbtnAds.text = BTFormatter.GetFormatedTimeHMS(remain);
				}else {
					_btnAds.interactable = true;
					_tbtnAds.text = BTDataManager.Instance.GetLocalizedString("showAds");
				}
			}

			break;
		case SHOP_COST_TYPE.DIA:
		
			int iBuyDia = BTLocalUser.Instance.GetNumBuyShopItem(shopIndex);
			int iMaxDia = _shopData._maxBuyNum;
			// A max of -1 means unlimited; otherwise the button shows while purchases are below
			// the max, else the sold-out image shows.
			if (iMaxDia == -1 || iBuyDia < iMaxDia) {
				_btnDia.gameObject.SetActive(true);
				_tbtnCostDia.text = string.Format("{0}", _shopData._cost);
				_btnDia.onClick.RemoveAllListeners();
				_btnDia.onClick.AddListener(() => {
					BTGameController.Instance.m_shopC.StartShop(shopIndex);
				});
			}else {
				_imgSoldOut.gameObject.SetActive(true);
			}
			break;
		case SHOP_COST_TYPE.DIA_DESC:
		
			int iBuyDiaDesc = BTLocalUser.Instance.GetNumBuyShopItem(shopIndex);
			int iMaxDiaDesc = _shopData._maxBuyNum;
			if (iMaxDiaDesc == -1 || iBuyDiaDesc < iMaxDiaDesc) {
				_btnDiaDesc.gameObject.SetActive(true);
				_btnDiaDesc.interactable = true;
				// For items 6 to 9 the cost rises 100 per earlier purchase, e.g. base 200 with 2
				// buys shows 400.
				if (_shopData._index == 6 ||
					_shopData._index == 8 ||
					_shopData._index == 7 ||
					_shopData._index == 9) {
					int iBuy = BTLocalUser.Instance.GetNumBuyShopItem(_shopData._index);
					_tbtnCostDiaDesc.text = string.Format("{0}", _shopData._cost + 100 * iBuy);
				}else {
					_tbtnCostDiaDesc.text = string.Format("{0}", _shopData._cost);
				}
				_tbtnDescDiaDesc.text = BTDataManager.Instance.GetLocalizedString("uiUpgrade");
				_imgSoldOut.gameObject.SetActive(false);
				_btnDiaDesc.onClick.RemoveAllListeners();
				_btnDiaDesc.onClick.AddListener(() => {
					BTGameController.Instance.m_shopC.StartShop(shopIndex);
				});
			}else {
				// At the cap the button stays visible but disabled, with the max-level label and
				// the base cost.
				_btnDiaDesc.gameObject.SetActive(true);
				_tbtnDescDiaDesc.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel") ;
				_tbtnCostDiaDesc.text = string.Format("{0}", _shopData._cost);
				_btnDiaDesc.interactable = false;
			}

			break;
		case SHOP_COST_TYPE.CASH:

			int iBuyCash = BTLocalUser.Instance.GetNumBuyShopItem(shopIndex);
			int iMaxCash= _shopData._maxBuyNum;
			if (iMaxCash == -1 || iBuyCash < iMaxCash) {
				_btnCash.gameObject.SetActive(true);
				// The cost is shown with a won sign.
				_tbtnCostCash.text = string.Format("￦{0}", _shopData._cost);
				_btnCash.onClick.RemoveAllListeners();
				_btnCash.onClick.AddListener(() => {
					BTGameController.Instance.m_shopC.StartShop(shopIndex);
				});
			}else {
				_imgSoldOut.gameObject.SetActive(true);
			}
			break;
		case SHOP_COST_TYPE.HONOR:
			int iBuyHonor = BTLocalUser.Instance.GetNumBuyShopItem(shopIndex);
			int iMaxHonor = _shopData._maxBuyNum;
			
			// At the honor cap neither a button nor the sold-out image is shown.
			if (iMaxHonor == -1 || iBuyHonor < iMaxHonor) {
				_tHonor.text = string.Format("{0}", _shopData._cost);
				_btnHonor.gameObject.SetActive(true);
				_btnHonor.onClick.RemoveAllListeners();
				_btnHonor.onClick.AddListener(() => {
					BTGameController.Instance.m_shopC.StartShop(shopIndex);
				});
			}
			break;
		// For an unknown cost type all purchase buttons stay hidden.
		default:
			Debug.LogError("NOT Allowed!!!");
			break;
		}

		if (_shopData._shopEvent == SHOP_EVENT.ONE_PLUS_ONE) {
			_imgEvent.gameObject.SetActive(true);
			_imgEvent.sprite = _spriteOnePlusOne;
		}else if (_shopData._shopEvent == SHOP_EVENT.JUST_ONE_CHANCE) {
			_imgEvent.gameObject.SetActive(true);
			_imgEvent.sprite = _spriteJustOneChance;
		}else {
			_imgEvent.gameObject.SetActive(false);
		}

		// The tip button opens the _tip panel, and the close button hides it.
		_btnTip.gameObject.SetActive(true);
		_btnTip.onClick.RemoveAllListeners();
		_btnTip.onClick.AddListener(delegate() {
			_tip.gameObject.SetActive(true);
		});
		_btnTipClose.onClick.RemoveAllListeners();
		_btnTipClose.onClick.AddListener(delegate() {
			_tip.gameObject.SetActive(false);
		});

		// Items 10 and 11 use their own tip keys; others reuse the description key.
		if (_shopData._index == 10) {
			_tTip.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString("uiDescGetGoldAds"));
		}else if (_shopData._index == 11) {
			_tTip.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString("uiDescGetGoldDia"));
		}else {
			_tTip.text = BTDataManager.Instance.GetLocalizedString(string.Format("shopDesc{0}", _shopData._index));
		}
	}

	/// <summary>
	/// After Clear, RefreshDisplay would fail on the null data until ResetData is called again.
	/// </summary>
	public	void	Clear() {
		_shopData = null;
		gameObject.SetActive(false);
	}
}
