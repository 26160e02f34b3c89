/*
 * A click opens the COMMON popup with arguments 0 and 62, replacing any earlier listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class IngameGoldDesc : MonoBehaviour 
{
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate 
		{ 
			PopupManager.Instance.Show(POPUP.COMMON, 0, 62); 
		});
	}
}
