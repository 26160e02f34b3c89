/*
 * Table row that offers one relic to place in the deck. Reset creates the FrameRelic prefab once
 * under _imgRelicCurrentEquip and fills the name and effect text through ResetDisplay. It then
 * rewires the change button so a tap moves the relic to the deck, closes the last popup and any
 * relic detail popup, and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using BT_DB;

public class CellRelicSlotChange : TableViewCell {

	public	BTRelicData	_relicData;
	public	Text		_tName;
	public	Text		_tDesc;
	public	Button		_btnChange;
	public	Image		_imgRelicCurrentEquip;

	FrameRelic	_frameRelic;
	bool	_isLoaded;

	void		Awake() {
	
	}

	public	void	Reset(BTRelicData rd) {
		if (_isLoaded == false) {
			GameObject go = Instantiate(Resources.Load<GameObject>("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent(_imgRelicCurrentEquip.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			Image imgInst = go.GetComponent<Image>();
			imgInst.rectTransform.anchorMin = new Vector2(0, 0);
			imgInst.rectTransform.anchorMax = new Vector2(1, 1);
			imgInst.rectTransform.offsetMin = new Vector2(0, 0);
			imgInst.rectTransform.offsetMax = new Vector2(0, 0);
			_frameRelic = go.GetComponent<FrameRelic>();

			_isLoaded = true;
		}

		_relicData = rd;

		ResetDisplay();

		// No tap callback is passed to the frame here.
		_frameRelic.Reset(_relicData._index, _relicData._reinforce.GetValue(), isInven: true);
		// Cells are reused, so old listeners are dropped; otherwise one tap would also act on
		// relics shown earlier.
		_btnChange.onClick.RemoveAllListeners();
		_btnChange.onClick.AddListener(delegate() {
			// The listener reads _relicData when tapped, so it acts on whichever relic the cell
			// holds at that moment.
			BTGameController.Instance.m_relicC.MoveRelicToDeck(_relicData.GetId());
			PopupManager.Instance.CloseLastPopup();
			PopupManager.Instance.ClosePopupIfAlive(POPUP.RELIC_DETAIL);
			BTLocalUser.Instance.SaveMB();
		});
	}

	public	void	ResetDisplay() {
		_frameRelic.ResetReinforce(_relicData._reinforce.GetValue());

		RelicParam rp = BTDataManager.Instance.GetRelicInfo(_relicData._index);

		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", _relicData._index));

		string sEffect = BTDataManager.Instance.GetLocalizedString(string.Format("re{0}", rp.Effect));

		int iEffectV = rp.EffectV;	// table value.
		int iEffectUp = rp.EffectUp;	// table value.

		// Effect at the current level is EffectV + EffectUp × level, e.g. 5 + 1 × 4 = 9.
		iEffectV = iEffectV + iEffectUp * _relicData._reinforce.GetValue();	
		string sEffectDesc = string.Format("<color=#885A00FF>{0}:</color> {1}%", sEffect, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)rp.Effect, iEffectV));


		_tDesc.text = sEffectDesc;

	}
}
