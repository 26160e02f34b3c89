/*
 * On click, gets the current Android activity, asks a native plugin for a signature string using
 * that activity as context, passes the string to the start call, then hides this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogPopupStartError : MonoBehaviour
{
	public Text _desc;
	public Button _btn;
	
	void Start()
	{
		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(()=>{
			
			string			packageSignature = string.Empty;

			AndroidJavaObject context;
			// UnityPlayer's static currentActivity is the activity hosting the game, and the
			// plugin call below takes it as its context argument.
			using(AndroidJavaClass actclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				// get Activity Context (current Context)
				context = actclass.GetStatic<AndroidJavaObject>("currentActivity");
			}

			using(AndroidJavaClass cls = new AndroidJavaClass("com.cynefen.btplugin.Say"))
			{
				if(cls != null)
				{
					packageSignature = cls.CallStatic<string>("checkSignature", context);
				}
			}
			BTLambdaAPI.Instance.CallStartFirst(packageSignature);
		
			this.gameObject.SetActive(false);
		});
	}
}
