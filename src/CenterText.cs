/*
 * Shows a number beside an icon and sets both layout widths from the screen width and the digit
 * count, so the pair keeps its proportions.
 */
using UnityEngine;
using UnityEngine.UI;

public class CenterText : MonoBehaviour {

	public	Image	_icon;
	public	Text	_tNum;

	public	int		_iconBaseWidth = 30;
	public	int		_textBaseWidth = 13;

	LayoutElement	_leIcon;
	LayoutElement	_leText;

	void	Awake() {
		_leIcon = _icon.GetComponent<LayoutElement>();
		_leText = _tNum.GetComponent<LayoutElement>();

	}

	public	void	Reset(int num) {
		string sNum = string.Format("{0}", num);
		_tNum.text = sNum;

		int length = sNum.Length;

		// Widths scale by screen width over 640; on a 1280 px screen, 123 gives icon 60 and text
		// 13 × 2 × 3 = 78.
		float per = Screen.width / 640f;

		_leIcon.preferredWidth = _iconBaseWidth * per;
		_leText.preferredWidth = _textBaseWidth * per * length;

	}
}
