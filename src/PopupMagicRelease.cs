/*
 * Shows the release popup for one magic, whose index comes from the PanelParam on the same object.
 * The first GoActive builds a FrameMagic icon under _panelIcon. Every GoActive then refreshes the
 * icon, shows the name with the next level and a description formatted from level parameters, and
 * rebinds the button. Pressing the button calls ReleaseMagicSlot for that index and closes the top
 * popup only when IsFullToken passes for 10 diamonds; otherwise the common popup opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupMagicRelease : MonoBehaviour, IPopup {

	FrameMagic _iconMagic;
	public Text _tMagicName, _tMagicDesc;
	public CenterTokenNumber _tokenReleaseMagic;
	public Button _btnReleaseMagic;
	public Transform _panelIcon;
	bool _isStarted;

	void Awake()
	{
		_isStarted = false;
	}

	public void GoActive()
	{
		if (_isStarted == false) {
			GameObject goMagic = Instantiate(Resources.Load("UI/Common/FrameMagic")) as GameObject;
			goMagic.transform.SetParent(_panelIcon);
			Image ImgMagic = goMagic.GetComponent<Image>();
			ImgMagic.rectTransform.offsetMin = new Vector2 (0, 0);
			ImgMagic.rectTransform.offsetMax = new Vector2 (0, 0);
			// Zero offsets with anchors at 0.1 and 0.9 fit the icon to the middle 80% of the
			// panel, so a 100×100 panel gives an 80×80 icon inset 10 on each side.
			ImgMagic.rectTransform.anchorMin = new Vector2 (0.1f, 0.1f);
			ImgMagic.rectTransform.anchorMax = new Vector2 (0.9f, 0.9f);
			_iconMagic = goMagic.GetComponent<FrameMagic>();
			_isStarted = true;
		}

		PanelParam p = GetComponent<PanelParam>();
		int magicIndex = p.GetParamIndex();

		//------------------- 아이콘
		_tokenReleaseMagic.Reset(TOKEN.DIAMOND, 10);
		_iconMagic.Reset( magicIndex, true );

		//------------------- 설명
		_tMagicName.text = string.Format("{0}  <color=#FF8E16FF>Lv.{1}</color>", BTDataManager.Instance.GetLocalizedString("magic"+magicIndex)
				, BTGameController.Instance.m_magicC.GetMagicLevel(magicIndex) + 1);

		_tMagicDesc.text = BTDataManager.Instance.GetLocalizedString("magic desc"+magicIndex);

		// Magic Param
		BTMagicData md = BTGameController.Instance.m_magicC.GetMagicData(magicIndex);
		int mdLev = md._level;
		int p1, p2, p3;
		// The three level parameters fill the localized format string. Each branch below picks
		// which of them to use, in what order, and how they are scaled for that magic index.
		BTDataManager.Instance.GetParamFromLev(md._index, mdLev, out p1, out p2, out p3);
		string magicDesc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", md._index));
		if(md._index == 0) {
			string beasttype = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", p1));
			_tMagicDesc.text = string.Format(magicDesc, p2, beasttype);
		}else if(md._index == 1) {
			BTDouble double1 = new BTDouble(p1, p2);
			_tMagicDesc.text = string.Format(magicDesc, p3, double1.GetStringNum() );
		}else if(md._index == 2) {
			BTDouble double1 = new BTDouble(p1, p2);
			_tMagicDesc.text = string.Format(magicDesc, double1.GetStringNum());
		}else if(md._index == 3) {
			// The value is scaled by 0.1, so p1 = 25 shows as 2.5.
			_tMagicDesc.text = string.Format(magicDesc, (float)(p1)*0.1f);
		}else if(md._index == 7) {
			_tMagicDesc.text = string.Format(magicDesc, (float)(p1)*0.1f, p2, p3 );
		}else if(md._index == 5) {
			BTDouble double1 = new BTDouble(p1, p2);
			float p3f = (float)p3 * 0.1f;
			_tMagicDesc.text = string.Format(magicDesc, double1.GetStringNum(), p3f);
		}else if(md._index == 4 || md._index == 6 ) {
			_tMagicDesc.text = string.Format(magicDesc, (float)(p1)*0.1f);
		}else {
			_tMagicDesc.text = string.Format(magicDesc, p1, p2, p3);
		}

		//------------------- 버튼
		_btnReleaseMagic.onClick.RemoveAllListeners();
		// Listeners are cleared first so that a listener from an earlier activation, which
		// captured its own magicIndex, does not fire as well.
		_btnReleaseMagic.onClick.AddListener(() => {
			if(BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, 10)) {
				BTGameController.Instance.m_magicC.ReleaseMagicSlot(magicIndex);
				PopupManager.Instance.CloseLastPopup();
			}else {
				PopupManager.Instance.Show(POPUP.COMMON,0,0);
				return;
			}
		});
	}

	public void GoActive(UnityAction action)
	{
	}
}
