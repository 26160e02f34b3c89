/*
 * A popup whose Exit method quits the application; both activation methods do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupExit : MonoBehaviour, IPopup
{
	private const float DELAY_KEY_PRESS = 0.5f;
	
	public void GoActive()
	{
	}

	public void GoActive(UnityAction action)
	{
	}

	public void Exit()
	{	
		Application.Quit();
	}
}
