/*
 * Row cell that shows a relic in one of two modes. Reset shows an owned relic from BTRelicData
 * with an upgrade button. ResetNoEffect shows a shop offer by relic index, with a coin or diamond
 * buy button and labels for whether the player already owns it or owns a relic listed by
 * GetListRevRelicIndex_ForMaterial. Both modes create the FrameRelic prefab under _imgFrame once
 * per cell and then drive its contents. ResetDisplay and InteractiveUpgrade read _relicData, so
 * they need Reset first; InteractiveBuy relies on _typeShop and _relicIndexForShop set by
 * ResetNoEffect.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using BT_DB;
using UnityEngine.Events;
using System.Collections.Generic;

public class CellRelic : TableViewCell {

	public	BTRelicData	_relicData;
	public	Image		_imgFrame;
	public	Text		_tName;
	public	Text		_tDesc0;

	public	ButtonRelic	_btnUpgradeRelic;
	public	ButtonRelic	_btnBuyRelic;
	public	Button		_btnUpgrade;
	public	Button		_btnBuy;
	public	Button		_btnBuyDia;
	public	Text		_tCostRelicDia;
	public	Text		_tRevMaterial;
	public	Text		_tHaveAlready;

	/// <summary>
	/// Relic index of the shop offer; -1 while the cell shows an owned relic.
	/// </summary>
	int		_relicIndexForShop;

	TYPE_SHOP_ITEM	_typeShop;

	FrameRelic	_frameRelic;
	/// <summary>
	/// Set once the frame prefab exists, so a reused cell never gets a second frame.
	/// </summary>
	bool	isLoaded;
	DisableButton	_disBtnBuyDia;

	void		Awake() {
	
	}

	public	void	Reset(BTRelicData rd, UnityAction ua) {
		if (isLoaded == false) {
			// The instance is stretched to fill _imgFrame: anchors span 0..1 and both offsets are
			// zero.
			GameObject go = Instantiate(Resources.Load<GameObject>("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent(_imgFrame.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			Image imgInst = go.GetComponent<Image>();
			imgInst.rectTransform.anchorMin = new Vector2(0, 0);
			imgInst.rectTransform.anchorMax = new Vector2(1, 1);
			imgInst.rectTransform.offsetMin = new Vector2(0, 0);
			imgInst.rectTransform.offsetMax = new Vector2(0, 0);
			_frameRelic = go.GetComponent<FrameRelic>();

			isLoaded = true;
		}

		// Cached once; InteractiveBuy uses it to grey the diamond button.
		if (_disBtnBuyDia == null) {
			_disBtnBuyDia = _btnBuyDia.GetComponent<DisableButton>();
		}


		_relicData = rd;
		// -1 marks the cell as not showing a shop offer.
		_relicIndexForShop = -1;

		// ResetDisplay runs before _frameRelic.Reset and calls ResetReinforce on the frame created
		// above.
		ResetDisplay();

		// Owned mode shows only the upgrade button and hides the shop-only labels.
		_btnUpgradeRelic.gameObject.SetActive(true);
		_btnBuyRelic.gameObject.SetActive(false);
		_btnBuyDia.gameObject.SetActive(false);
		_tRevMaterial.gameObject.SetActive(false);
		_tHaveAlready.gameObject.SetActive(false);

		_frameRelic.Reset(_relicData._index, _relicData._reinforce.GetValue(), isInven: true, ua: ua);
	}

	public	void		ResetNoEffect(int index, TYPE_SHOP_ITEM type) {
		if (isLoaded == false) {
			GameObject go = Instantiate(Resources.Load<GameObject>("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent(_imgFrame.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			Image imgInst = go.GetComponent<Image>();
			imgInst.rectTransform.anchorMin = new Vector2(0, 0);
			imgInst.rectTransform.anchorMax = new Vector2(1, 1);
			imgInst.rectTransform.offsetMin = new Vector2(0, 0);
			imgInst.rectTransform.offsetMax = new Vector2(0, 0);
			_frameRelic = go.GetComponent<FrameRelic>();

			isLoaded = true;
		}
		if (_disBtnBuyDia == null) {
			_disBtnBuyDia = _btnBuyDia.GetComponent<DisableButton>();
		}
		// With _relicData null, ResetDisplay and InteractiveUpgrade must not be called in this
		// mode.
		_relicData = null;
		_relicIndexForShop = index;
		_typeShop = type;

		_btnUpgradeRelic.gameObject.SetActive(false);
		// COIN uses ButtonRelic with the table cost; any other shop type uses the diamond button
		// with the fixed Defs.COST_RELIC_DIA.
		if (_typeShop == TYPE_SHOP_ITEM.COIN) {
			_btnBuyRelic.gameObject.SetActive(true);
			_btnBuyDia.gameObject.SetActive(false);
		}else {
			_btnBuyRelic.gameObject.SetActive(false);
			_btnBuyDia.gameObject.SetActive(true);
			_tCostRelicDia.text = string.Format("{0}", Defs.COST_RELIC_DIA);
		}

		RelicParam rp = BTDataManager.Instance.GetRelicInfo(index);

		// Shop frames show reinforce level 0, and a tap opens the relic detail popup for this
		// index.
		_frameRelic.Reset(index, 0, isInven: true, ua: delegate() {
			// Show Detail Dialog;
			PopupManager.Instance.Show(POPUP.RELIC_DETAIL, (uint)(0), index);
		} );
		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", index));

		InteractiveBuy();		

		string sEffect = BTDataManager.Instance.GetLocalizedString(string.Format("re{0}", rp.Effect));
		// Shop mode shows the base EffectV only, with no upgrade bonus added.
		string sEffectDesc = string.Format("<color=#885A00FF>{0}:</color> {1}%", sEffect, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)rp.Effect, rp.EffectV));


		_tDesc0.text = sEffectDesc;

		// A null list hides the label; otherwise it shows if any listed index is owned, and an
		// empty list leaves it hidden.
		List<int> listRev = BTDataManager.Instance.GetListRevRelicIndex_ForMaterial(index);
		if (listRev == null) {
			_tRevMaterial.gameObject.SetActive(false);
		}else {
			bool isExist = false;
			foreach (int iRev in listRev) {
				isExist = BTGameController.Instance.m_relicC.HasRelicIndex(iRev);
				if (isExist == true) {
					break;
				}
			}
			_tRevMaterial.gameObject.SetActive(isExist);
		}

		bool isExistSelf = BTGameController.Instance.m_relicC.HasRelicIndex(index);
		_tHaveAlready.gameObject.SetActive(isExistSelf);
	}

	public	void		ResetDisplay() {
		_frameRelic.ResetReinforce(_relicData._reinforce.GetValue());

		RelicParam rp = BTDataManager.Instance.GetRelicInfo(_relicData._index);

		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", _relicData._index));

		InteractiveUpgrade();		
		string sEffect = BTDataManager.Instance.GetLocalizedString(string.Format("re{0}", rp.Effect));

		int iEffectV = rp.EffectV;	// table value.
		int iEffectUp = rp.EffectUp;	// table value.

		// Effect at the current level is EffectV + EffectUp × level, e.g. 10 + 2 × 3 = 16, before
		// GetDisplayEffectValue formats it.
		iEffectV = iEffectV + iEffectUp * _relicData._reinforce.GetValue();	
		string sEffectDesc = string.Format("<color=#885A00FF>{0}:</color> {1}%", sEffect, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)rp.Effect, iEffectV));


		_tDesc0.text = sEffectDesc;

	}

	public	void	InteractiveUpgrade() {
		// Level 20 is the cap: at 20 the next level would be 21, so the button switches to its max
		// state and no cost is checked.
		if (_relicData._reinforce.GetValue() + 1 > 20) {
			_btnUpgradeRelic.ResetMax();
			return;
		}

		RelicParam rp = BTDataManager.Instance.GetRelicInfo(_relicData._index);
		bool result = false;

		// Upgrade cost is the base plus CostUp × current level, each built from the table's F/J
		// pair; level 0 costs the base alone.
		BTDouble dCost = new BTDouble(rp.CostF, rp.CostJ);
		BTDouble dCostUp = new BTDouble(rp.CostupF, rp.CostupJ);	// table.
		dCostUp.Multiple(_relicData._reinforce.GetValue());
		dCost.Add(dCostUp);	

		TOKEN tk = (TOKEN)(rp.Token);

		// The button's enabled state follows IsFullToken for this token and cost.
		result = BTLocalUser.Instance.IsFullToken(tk, dCost);

		_btnUpgradeRelic.Reset(result, tk, dCost);

	}

	public	void		InteractiveBuy() {
		if (_typeShop == TYPE_SHOP_ITEM.COIN) {
			RelicParam rp = BTDataManager.Instance.GetRelicInfo(_relicIndexForShop);
			bool result = false;

			BTDouble dCost = new BTDouble(rp.CostF, rp.CostJ);

			TOKEN tk = (TOKEN)(rp.Token);

			result = BTLocalUser.Instance.IsFullToken(tk, dCost);
			if (_typeShop == TYPE_SHOP_ITEM.COIN) {
				_btnBuyRelic.Reset(result, tk, dCost);
			}
		}else {
			// Diamond mode checks the fixed relic price and greys the button through
			// DisableButton.
			bool result = BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_RELIC_DIA);
			_disBtnBuyDia.Interactable(result);
		}
	}

}
