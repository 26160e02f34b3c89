/*
 * Update prompt whose button, wired on each activation, opens the app's store listing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMinorUpdate : MonoBehaviour, IPopup {
    public Button _btnGotoUpdate;
    void Start () {
	}

    public void GoActive()
    {
        // Clearing listeners first keeps repeated activations from stacking duplicate click
        // handlers.
        _btnGotoUpdate.onClick.RemoveAllListeners();
        _btnGotoUpdate.onClick.AddListener(() =>
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.daltatia.infimercs");
        });
    }

    public void GoActive(UnityEngine.Events.UnityAction action)
    {
        
    }
}
