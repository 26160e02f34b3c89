/*
 * Shows a loading overlay for a PVP battle that stays up for at least about _timeLoading seconds.
 * Show starts a timer and registers for server error notifications. The controller then calls Load
 * once the start response arrives. Load prepares the battle at once if the timer has run out, and
 * otherwise waits first. An error notification skips the load and just plays the ending animation
 * and hides the overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BTLoadingPVP : MonoBehaviour {
	public Animator _anim;
	/// <summary>
	/// Set by Wait_Loading, which Show names as the timer's callback, and cleared on every Show.
	/// </summary>
	private bool _timeUpLoading;

	public float _timeLoading = 1f;

	void Awake() {

	}

	public void Reset() {

	}

	public void Show() {
		_timeUpLoading = false;
		gameObject.SetActive(true);

		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "Wait_Loading", _timeLoading, false, null);

		BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.ERROR, gameObject);
	}

	void Wait_Loading() {
		_timeUpLoading = true;
	}

	/// <summary>
	/// Must follow Show, because the flag it reads is only reset there.
	/// </summary>
	public void Load() {
		if (_timeUpLoading) {
			BTGameController.Instance.PrepareForPVP();

			_anim.SetTrigger("ending");

			StartCoroutine(LoadPost());
		}
		else {
			StartCoroutine(LoadReal());
		}
	}

	IEnumerator LoadReal() {
		// Waits a fixed _timeLoading minus half a second, counted from this call and not from
		// Show. With the default 1 this is 0.5 s.
		yield return new WaitForSeconds(_timeLoading - 1f/2f);

		BTGameController.Instance.PrepareForPVP();

		_anim.SetTrigger("ending");

		StartCoroutine(LoadPost());
	}

	IEnumerator LoadPost() {
		yield return new WaitForSeconds(1f/2f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// dict["req"] holds the request code as a number. Only ERROR is acted on, and the battle is
	/// not prepared in that case.
	/// </summary>
	public void NotifyReq(IDictionary dict) {
		BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);

		if (req == BT_REQUEST.ERROR) {
			_anim.SetTrigger("ending");

			StartCoroutine(LoadPost());
		}
	}
}
