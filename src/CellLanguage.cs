using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Table view cell for one language option. Reset marks the cell if it matches the language saved
/// in PlayerPrefs and sets its label, and clicking it opens a confirm popup for that language.
/// </summary>
public class CellLanguage : Tacticsoft.TableViewCell
{
    public Text _tLang;
    public Image _imgSelected;
    public Button _btn;

    private LANGUAGE _lang;

    void Start()
    {
    }

    public void Reset(int lang)
    {
        _lang = (LANGUAGE)lang;

        // imgSelect
        LANGUAGE saveLang = (LANGUAGE)(PlayerPrefs.GetInt("lang", 0));
        if (_lang == saveLang)
        {
            _imgSelected.gameObject.SetActive(true);
        }
        else
        {
            _imgSelected.gameObject.SetActive(false);
        }

        // text
        if (_lang == LANGUAGE.KOREA)
        {
            _tLang.text = "한국어";
        }
        else if (_lang == LANGUAGE.JAPAN)
        {
            _tLang.text = "日本語";
        }
        else if (_lang == LANGUAGE.CHINA_TRAD)
        {
            _tLang.text = "中文(繁体)";
        }
        else
        {
            _tLang.text = "English";
        }

        // btn
        _btn.onClick.RemoveAllListeners();
        // The lambda reads the _lang field when clicked, so after the cell is Reset to another
        // language it sends the new value.
        _btn.onClick.AddListener(() =>
        {
            PopupManager.Instance.Show(POPUP.CONFIRM_LANGUAGE, 0, (int)_lang);
        });
    }
}
