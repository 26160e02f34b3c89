/*
 * When the assigned button is clicked, opens a fixed store page through Application.OpenURL,
 * replacing any earlier runtime click handlers.
 */
using UnityEngine;

using UnityEngine.UI;

public class GotoUpdate : MonoBehaviour
{
	public Button _btnGotoUpdate;
	
	void Start()
	{
		_btnGotoUpdate.onClick.RemoveAllListeners();
		_btnGotoUpdate.onClick.AddListener(()=>{
			
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.daltatia.infimercs");
		});
	}
}
