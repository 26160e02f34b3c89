/*
 * Runs a closable panel with two buttons: both hide the panel, and the save button also opens the
 * load popup. SetCode shows a code and hides the save button, so that panel offers only closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTServiceMove : MonoBehaviour 
{
    public Button _btnClose;
    public Button _btnGotoSave;

    public Text _tCode;

	// Use this for initialization
	void Start () 
    {
        // Removing existing listeners first means that if Start runs again on this component, each
        // click still fires one handler.
        _btnClose.onClick.RemoveAllListeners();
        _btnClose.onClick.AddListener(() => 
        {
            gameObject.SetActive(false);
        });

        _btnGotoSave.onClick.RemoveAllListeners();
        _btnGotoSave.onClick.AddListener(() => 
        {
            gameObject.SetActive(false);
            PopupManager.Instance.Show(POPUP.LOAD);
        });

	}

    /// <summary>
    /// Hides the go-to-save button for the rest of the panel's life, because nothing here turns it
    /// back on.
    /// </summary>
    public void SetCode(string code)
    {
        _btnGotoSave.gameObject.SetActive(false);
        _tCode.text = code;
    }
}
