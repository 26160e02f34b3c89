/*
 * Puts the relic detail tab on its first page, detail shown and the Rev page hidden with matching
 * toggles, on Start and each re-enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TabRelicDetail : MonoBehaviour {

	private	bool _isStarted = false;


	public Toggle toggleInit;
	public Toggle toggleRev;


	public GameObject _baseGo;

	public GameObject _detailGo;
	public GameObject _revGo;


	// Use this for initialization
	void Start () {
		_isStarted = true;

		_baseGo.SetActive(true);

		_detailGo.SetActive(true);
		_revGo.SetActive(false);
		
		toggleInit.isOn = true;
		toggleRev.isOn = false;
	}

	void OnEnable()
	{
		// The first OnEnable comes before Start, so the flag skips it.
		if (_isStarted == false) return;

		_baseGo.SetActive(true);

		_detailGo.SetActive(true);
		_revGo.SetActive(false);
		toggleInit.isOn = true;
		toggleRev.isOn = false;
	}
	
}
