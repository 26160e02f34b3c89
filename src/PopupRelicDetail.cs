/*
 * Shows a relic's detail popup in one of two modes, chosen by PanelParam. A param of 0 gives shop
 * mode, which previews the table relic at the param index at reinforce 0. Any other value is an
 * owned relic id looked up in the relic controller. GoActive creates the frame once, fills the
 * name, gear type and revolution toggle, then redraws the frame and the detail panel. It also
 * refreshes the revolution panel with the chosen mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRelicDetail : MonoBehaviour, IPopup {

	public PanelRelicDetail _relicDetail;
	public PanelRelicRev _relicRev;

	public Image _imgFrame;
	private FrameRelic _frameRelic;
	public Text _tRelicName;
	public Text _tGearType;
	public Text _tMaxLevel;
	public Toggle _toggleRevolution;

	private uint _itemID;
	private BTItem _item;
	private int _itemIndex;

	/// <summary>
	/// True when the popup was opened with id 0, meaning a shop preview rather than an owned relic.
	/// </summary>
	private bool _isForShop;

	private bool isLoaded = false;

	private int _indexForShop;

	void Awake() {
	}

	public void GoActive() {

		// The frame is instantiated under _imgFrame only on the first open and stretched to fill
		// it; later opens reuse it.
		if (!isLoaded) {
			GameObject work = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			work.transform.SetParent(_imgFrame.transform);
			work.transform.localScale = new Vector3(1, 1, 1);

			Image img = work.GetComponent<Image>();
			img.rectTransform.anchorMin = new Vector2(0, 0);
			img.rectTransform.anchorMax = new Vector2(1, 1);
			img.rectTransform.offsetMin = new Vector2(0, 0);
			img.rectTransform.offsetMax = new Vector2(0, 0);
			_frameRelic = work.GetComponent<FrameRelic>();

			isLoaded = true;
		}
		// Mode and id are reset before reading the param, so no state carries over from the
		// previous open.
		_isForShop = false;
		_itemID = 0;
		// Fresh
		PanelParam param = this.GetComponent<PanelParam>();
		_itemID = param.GetParam();
		if (_itemID == 0) {
			_isForShop = true;
		}

		if (_isForShop) {
			_indexForShop = param.GetParamIndex();
			// Shop previews draw the relic at reinforce 0, since no owned item exists.
			_frameRelic.Reset(_indexForShop, 0, true, null);
			_tRelicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", _indexForShop));
			BT_DB.RelicParam temp = BTDataManager.Instance.GetRelicInfo(_indexForShop);
			_tGearType.text = string.Format("{0} : {1}", BTDataManager.Instance.GetLocalizedString("uiGearType"), BTDataManager.Instance.GetLocalizedString(string.Format("uiGear_{0}", temp.GearIndex)));

			BT_DB.RevParam tmp = BTDataManager.Instance.GetRevolutionRelicInfo(_indexForShop);
			// The revolution toggle is shown only when the table has revolution data for this
			// relic index.
			if (tmp != null) {
				// 혁명 가능한 유물이다
				_toggleRevolution.gameObject.SetActive(true);
			} else {
				_toggleRevolution.gameObject.SetActive(false);
			}

		} else {
			// The owned item is cached in _item so RefreshDisplayAll can redraw it without another
			// lookup.
			_item = BTGameController.Instance.m_relicC.GetData(_itemID);
			_frameRelic.Reset(_item._index, _item._reinforce.GetValue(), true, null);
			_tRelicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", _item._index));
			BT_DB.RelicParam temp = BTDataManager.Instance.GetRelicInfo(_item._index);
			_tGearType.text = string.Format("{0} : {1}", BTDataManager.Instance.GetLocalizedString("uiGearType"), BTDataManager.Instance.GetLocalizedString(string.Format("uiGear_{0}", temp.GearIndex)));

			BT_DB.RevParam tmp = BTDataManager.Instance.GetRevolutionRelicInfo(_item._index);
			if (tmp != null) {
				// 혁명 가능한 유물이다
				_toggleRevolution.gameObject.SetActive(true);
			} else {
				_toggleRevolution.gameObject.SetActive(false);
			}
		}

		_tMaxLevel.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString("uiMaxRelicLevel"));

		RefreshDisplayAll ();
		_relicRev.RefreshDisplay(_isForShop);
	}

	/// <summary>
	/// Redraws from the mode and item stored by the last GoActive, so it relies on GoActive having
	/// run first.
	/// </summary>
	public void RefreshDisplayAll() {
		if (_isForShop) {
			_frameRelic.Reset(_indexForShop, 0, true, null);
		} else {
			_frameRelic.Reset(_item._index, _item._reinforce.GetValue(), true, null);
		}

		_relicDetail.RefreshDisplay();
			
	}

	public void GoActive(UnityEngine.Events.UnityAction action) {

	}
}
