/*
 * Makes the Button on this same object open the load popup when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowLoad : MonoBehaviour
{
	void Start()
	{
		Button b = this.GetComponent (typeof(Button)) as Button;
		
		b.onClick.RemoveAllListeners();
		b.onClick.AddListener(()=>{
			PopupManager.Instance.Show(POPUP.LOAD);
		});
	}
}
