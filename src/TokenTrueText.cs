using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the token's full long value, not the formatted string.
/// </summary>
public class TokenTrueText : TokenReciever 
{
	private Text _txt;

	/// <summary>
	/// Replaces the base Start, so it has to register and set isInit itself.
	/// </summary>
	void Start () 
    {
        _txt = GetComponent<Text>();

        BTLocalUser.Instance.RegistDisplayToken(_token, this.gameObject);
        isInit = true;
    }

    public override void ChangedTokenNum(BTDouble num)
    {
        long trueNum = num.GetLongForSecure();
        _txt.text = string.Format("{0}", trueNum);
    }

}
