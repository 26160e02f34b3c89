/*
 * Confirms a language choice: the PanelParam index picks the label, and a click stores the choice
 * under the "lang" PlayerPrefs key, calls DisableSaveData and opens the load-complete popup.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;

public class PopupSelectLanguage : MonoBehaviour, IPopup
{
	public Text _tLang;
	public Button _btn;
	
	public PopupSelectLanguage()
	{}
	
	void Awake()
	{
	}
	
	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam>();
		LANGUAGE langIndex = (LANGUAGE)pp.GetParamIndex();
		if(langIndex == LANGUAGE.KOREA){
			_tLang.text = "한국어";
		}
		else if(langIndex == LANGUAGE.JAPAN){
			_tLang.text = "日本語";
		}
		else if(langIndex == LANGUAGE.CHINA_TRAD){
			_tLang.text = "中文(繁体)";
		}
		else{
			_tLang.text = "English";
			// Any unlisted index falls back to English, so the stored value is always one of the
			// four handled languages.
			langIndex = LANGUAGE.ENGLISH;
			
		}

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(()=>{
			PlayerPrefs.SetInt("lang", (int)langIndex);
			PlayerPrefs.Save();
			
			BTLocalUser.Instance.DisableSaveData();
			
			PopupManager.Instance.Show(POPUP.LOAD_COMPLETE, 0, 0, null);
		});
	}
	
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
