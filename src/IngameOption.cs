/*
 * Replaces the click listeners with one that opens the OPTION popup with arguments 0, 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameOption : MonoBehaviour 
{
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate { PopupManager.Instance.Show(POPUP.OPTION, 0, 0); } );
	}
}
