/*
 * On click, reads the saved "lang" preference. KOREA opens the Nas plugin with the user id; any
 * other value shows TapJoy content through the game controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class IngameWallAd : MonoBehaviour 
{
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate 
		{
			LANGUAGE lang = (LANGUAGE)PlayerPrefs.GetInt("lang");
			if( lang == LANGUAGE.KOREA )
			{
				Nas.Plugin.Instance.open( BTLocalUser.Instance.GetUserId() );
			}
			else
			{
				BTGameController.Instance.ShowContentTapJoy();	
			}
		});
	}
}
