/*
 * A click opens the MAIL popup; the object turns itself off in Start while the FIRST_STAGE50
 * tutorial is not done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class IngameMail : MonoBehaviour 
{
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate { PopupManager.Instance.Show(POPUP.MAIL, 0, 0); } );
		bool done = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
		if (!done) gameObject.SetActive (false);
	}
}
