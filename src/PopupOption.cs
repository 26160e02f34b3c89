/*
 * Each open shows the user id once the FIRST_STAGE50 tutorial is done and blanks the label before
 * that.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

public class PopupOption : MonoBehaviour, IPopup
{
    public Text _tUid;
	// Use this for initialization
	void Start () {
	
	}
	public void GoActive()
    {
        bool bb = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
        if (bb)
            _tUid.text = BTLocalUser.Instance.GetUserId();
        else
            _tUid.text = string.Empty;
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }
}
