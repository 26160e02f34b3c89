/*
 * Shows the token amount using the amount's own string format.
 */
using UnityEngine;
using UnityEngine.UI;

public class TokenText : TokenReciever 
{
	private Text _txt;

	/// <summary>
	/// Unity calls this Start instead of the base one, so it repeats the registration and sets
	/// isInit.
	/// </summary>
	void Start () 
    {
        _txt = GetComponent<Text>();

        BTLocalUser.Instance.RegistDisplayToken(_token, this.gameObject);
        isInit = true;
    }

    public override void ChangedTokenNum(BTDouble num)
    {
        _txt.text = num.GetStringNum();
    }

}
