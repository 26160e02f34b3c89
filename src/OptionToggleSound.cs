/*
 * Binds this object's toggle to a saved mute flag: on means muted, stored as 1 and applied by
 * pausing all audio through the AudioListener.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionToggleSound : MonoBehaviour
{
	void Start()
	{
		Toggle toggle = this.GetComponent(typeof(Toggle)) as Toggle;
		
		toggle.onValueChanged.RemoveAllListeners();
		toggle.onValueChanged.AddListener(gameSoundStatusChanged);
		
		// A missing key reads as 0, unmuted; because the listener is added first, setting isOn
		// here fires it whenever the value changes, which applies the saved pause state.
		int prefsValue = PlayerPrefs.GetInt("IsSoundMute",0);
		if(prefsValue == 0)
		{
			toggle.isOn = false;
		}else
		{
			toggle.isOn = true;
		}
	}
	
	public void gameSoundStatusChanged(bool isMute)
	{
		if(isMute)
		{
			PlayerPrefs.SetInt("IsSoundMute", 1);
			AudioListener.pause = true;
		}else
		{
			PlayerPrefs.SetInt("IsSoundMute", 0);
			AudioListener.pause = false;
		}
	}
}
