/*
 * Sets the font size in proportion to screen width over 640.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontResizer : MonoBehaviour {
	public int _baseFontSize = 22;
	Text _text;
	void Start() {
		
		_text = GetComponent<Text>();

		float r = Screen.width / 640f;

		// For example, 22 at width 1280 gives 44; the cast truncates, so 22 at width 1000 gives
		// 34.
		float realFontSize = _baseFontSize * r;

		_text.resizeTextForBestFit = false;
		_text.fontSize = (int)realFontSize;
	}
}
