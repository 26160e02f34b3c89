/*
 * Selects the first of three toggles when the PvP tab starts or is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class TabPvp : MonoBehaviour {

	public Toggle[] _toggle;  // 과정  진행 결과
	
	private	bool _isStarted = false;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		_isStarted = true;

		_toggle[0].isOn = true;
		_toggle[1].isOn = false;
		_toggle[2].isOn = false;
	}

	void OnEnable()
	{
		// Skips the OnEnable before Start; _toggle needs at least three entries.
		if (_isStarted == false) return;

		_toggle[0].isOn = true;
		_toggle[1].isOn = false;
		_toggle[2].isOn = false;
	}
	
}
