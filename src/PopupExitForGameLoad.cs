/*
 * A quit popup that ends the application in one of two ways: when a timer started by GoActive
 * calls Exit, or when Escape is held once at least half a second has passed since activation.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupExitForGameLoad : MonoBehaviour, IPopup
{
	private const float DELAY_KEY_PRESS = 0.5f;

	private float elapsedTimeKey = 0.0f;

	public void GoActive()
	{
		elapsedTimeKey = 0.0f;
		BTGameController.Instance.Start_Timer(gameObject, "Exit", 3, false);
	}

	public void GoActive(UnityAction action)
	{
	}

	// Update is called once per frame
	void Update()
	{		
		// Time accumulates every frame from zero at activation, so Escape is ignored for the first
		// 0.5 seconds.
		elapsedTimeKey += Time.deltaTime;		
		if(Input.GetKey(KeyCode.Escape) && elapsedTimeKey >= DELAY_KEY_PRESS)
		{
			elapsedTimeKey = 0.0f;
			Exit();
			return;
		}
	}

	private void Exit()
	{	
		Application.Quit();
	}
}
