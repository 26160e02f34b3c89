/*
 * Toggles a button's interactable state, greying its label texts when off and restoring the stored
 * original colors when on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableButton : MonoBehaviour {

	public	Button	_btn;
	public	Text	_T1;
	public	Text	_T2;

	public	Color	_originColor1 = Color.white;
	public	Color	_originColor2 = Color.white;

	// Use this for initialization
	void Start () {
	
	}

	public	void	Interactable(bool isOn) {
		_btn.interactable = isOn;

		if (isOn) {
			_T1.color = _originColor1;
			// _T2 is optional and skipped when unset; _T1 must be assigned.
			if (_T2) _T2.color = _originColor2;
		}else {
			_T1.color = Color.gray;
			if (_T2) _T2.color = Color.gray;
		}
	}
}
