/*
 * Selects the first of five shop toggles when the tab starts or is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class TabShop : MonoBehaviour {

	public Toggle[] _toggle;  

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
        _toggle[3].isOn = false;
        _toggle[4].isOn = false;
    }

	void OnEnable()
	{
		// Skips the OnEnable before Start; _toggle needs at least five entries.
		if (_isStarted == false) return;

		_toggle[0].isOn = true;
		_toggle[1].isOn = false;
		_toggle[2].isOn = false;
        _toggle[3].isOn = false;
        _toggle[4].isOn = false;
    }
	
}
