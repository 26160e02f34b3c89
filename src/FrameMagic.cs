using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Magic icon with an enabled or disabled sprite for the same index.
/// </summary>
public class FrameMagic : MonoBehaviour {

	public	Image	_imgMagic;
	public	Button	_btn;

	void	Awake() {
	
	}

	public	void	Reset(int index, bool isOn, UnityAction ua = null) {
		if (isOn) {
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[index];

		}else {
			_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagicDisable[index];
		}
		// Without a callback the old listeners stay, but the button is disabled; a later call with
		// a callback re-enables it.
		if (ua != null) {
			_btn.onClick.RemoveAllListeners();
			_btn.onClick.AddListener(ua);
			_btn.interactable = true;
		}else {
			_btn.interactable = false;
		}
	}
}
