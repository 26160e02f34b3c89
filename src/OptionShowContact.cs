/*
 * Gives this object's Button one click handler, set in Start, that opens the PRIVACY_POPUP popup
 * through PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowContact : MonoBehaviour
{
    void Start()
    {
        var btn = GetComponent<Button>();

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => 
        {
            PopupManager.Instance.Show(POPUP.PRIVACY_POPUP);
        });
    }
}
