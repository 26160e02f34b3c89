/*
 * Shows a token icon and an amount, coloring the amount white when IsFullToken holds for it and
 * red otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using BT_DB;

public class CenterTokenNumber : MonoBehaviour {

	public	Text	_num;
	public	Image	_imgToken;
	public	Sprite[]	_tokenSprite;

	void		Awake() {
	
	}

	public		void		Reset(TOKEN token, int num) {
		string sNum = string.Format("{0}", num);
		// The token's enum value indexes _tokenSprite directly.
		_imgToken.sprite = _tokenSprite[(int)token];
		_num.text = sNum;
		if (BTLocalUser.Instance.IsFullToken(token, num)) {
			_num.color = Color.white;
		}else {
			_num.color = Color.red;
		}
	}

}
