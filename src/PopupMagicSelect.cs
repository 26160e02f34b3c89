/*
 * Lets the player choose which magic goes into a slot, whose number comes from the PanelParam on
 * the same object. The first GoActive builds one selectable button per magic and a preview
 * FrameMagic. Every GoActive clears the choice, hides the preview, resets the buttons and rebinds
 * the confirm button. SelectMagicIndex records the choice, highlights only that button and fills
 * the preview. Confirming with nothing chosen opens the common popup; otherwise SelectMagicSlot
 * runs, the popup closes and SaveMB is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupMagicSelect : MonoBehaviour, IPopup {

	public Button _btnSelectMagic;
	public Transform _panelMagics1, _panelMagics2, _panelSample;
	private FrameMagic _frameMagic;
	public GameObject _sampleGO;
	public Text _tNameSample, _tLevSample, _tDescSample;
	private MagicButtonSelectable[] _magicBtnSelection;
	/// <summary>
	/// -1 means nothing is chosen, and every GoActive resets it to -1.
	/// </summary>
	private int _selectedIndex;
	private bool _isStarted;

	void Awake()
	{
		_isStarted = false;
	}

	public void GoActive()
	{
		int magicCount = BTDataManager.Instance.GetMagicCount();

		if(_isStarted == false) {
			_magicBtnSelection = new MagicButtonSelectable[magicCount];
			for( int i = 0; i < magicCount ; i++ ) {
				//------------------- 슬롯
				GameObject goSlot = Instantiate(Resources.Load ("UI/Common/Magic Btn Selectable")) as GameObject;
				// Buttons 0 to 4 go in the first panel and the rest in the second, so 8 magics
				// split into 5 and 3.
				if (i < 5 ) {
					goSlot.transform.SetParent (_panelMagics1);
				} else {
					goSlot.transform.SetParent (_panelMagics2);
				}
				
				MagicButtonSelectable mba = goSlot.GetComponent<MagicButtonSelectable>();
				mba.Reset(this, i);
				_magicBtnSelection[i] = mba;
			}

			GameObject goMagicFrame = Instantiate(Resources.Load ("UI/Common/FrameMagic")) as GameObject;
			goMagicFrame.transform.SetParent (_panelSample);
			Image ImgMagic = goMagicFrame.GetComponent<Image>();
			ImgMagic.rectTransform.offsetMin = new Vector2 (0, 0);
			ImgMagic.rectTransform.offsetMax = new Vector2 (0, 0);
			ImgMagic.rectTransform.anchorMin = new Vector2 (0.1f, 0.1f);
			ImgMagic.rectTransform.anchorMax = new Vector2 (0.9f, 0.9f);
			_frameMagic = goMagicFrame.GetComponent<FrameMagic>();
			// The preview stays hidden until SelectMagicIndex shows it.
			_sampleGO.SetActive(false);

			_isStarted = true;
		}
		
		// This is reset so that pressing confirm before a new pick in this activation opens the
		// common popup instead of reusing the last choice.
		_selectedIndex = -1;

		// 슬롯에 세팅할 인덱스 가져오기
		PanelParam p = GetComponent<PanelParam>();
		int slotNum = p.GetParamIndex();

		for( int i=0; i<magicCount ; i++ ) {
			_magicBtnSelection[i].Reset(this, i);
		}

		// 선택하기 버튼
		_btnSelectMagic.onClick.RemoveAllListeners();
		_btnSelectMagic.onClick.AddListener(() => {
			if(_selectedIndex == -1) {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 3);
				return;
			}
			// slotNum is captured from this activation's PanelParam.
			BTGameController.Instance.m_magicC.SelectMagicSlot(_selectedIndex, slotNum);
			PopupManager.Instance.CloseLastPopup();
			BTLocalUser.Instance.SaveMB();
		} );

		_sampleGO.SetActive(false);
	}

	public void GoActive(UnityAction action)
	{
	}

	public void SelectMagicIndex(int index)
	{
		// Only the button at index gets its _imgFx turned on. An index outside the array lights no
		// button but is still stored.
		for( int i=0; i<_magicBtnSelection.Length ; i++ ) {
			if(index != i) {
				_magicBtnSelection[i]._imgFx.gameObject.SetActive(false);
			}else {
				_magicBtnSelection[i]._imgFx.gameObject.SetActive(true);
			}
		}
		_selectedIndex = index;

		_sampleGO.SetActive(true);
		_frameMagic.Reset( index, true );

		_tNameSample.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", index));
		_tLevSample.text = BTDataManager.Instance.GetLocalizedString(string.Format("Lv.{0}", BTGameController.Instance.m_magicC.GetMagicLevel(index) + 1));

		//---------------  설명
		BTMagicData md = BTGameController.Instance.m_magicC.GetMagicData(index);
		int mdLev = md._level;
		int p1, p2, p3;
		// Parameters come from this magic's current level. The branches format them the same way
		// as the release popup, so for index 3, p1 = 25 shows as 2.5.
		BTDataManager.Instance.GetParamFromLev(index, mdLev, out p1, out p2, out p3);
		string magicDesc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", index));
		if(index == 0) {
			string beasttype = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", p1));
			_tDescSample.text = string.Format(magicDesc, p2, beasttype);
		}else if(index == 1) {
			BTDouble double1 = new BTDouble(p1, p2);
			_tDescSample.text = string.Format(magicDesc, p3, double1.GetStringNum() );
		}else if(index == 2) {
			BTDouble double1 = new BTDouble(p1, p2);
			_tDescSample.text = string.Format(magicDesc, double1.GetStringNum());
		}else if(index == 3) {
			_tDescSample.text = string.Format(magicDesc, (float)(p1)*0.1f);
		}else if(index == 7) {
			_tDescSample.text = string.Format(magicDesc, (float)(p1)*0.1f, p2, p3 );
		}else if(index == 5) {
			BTDouble double1 = new BTDouble(p1, p2);
			float p3f = (float)p3 * 0.1f;
			_tDescSample.text = string.Format(magicDesc, double1.GetStringNum(), p3f);
		}else if(index == 4 || index == 6 ) {
			_tDescSample.text = string.Format(magicDesc, (float)(p1)*0.1f);
		}else {
			_tDescSample.text = string.Format(magicDesc, p1, p2, p3);
		}
	}
}
