/*
 * Base display for one token amount. Start registers the GameObject with the local user, and each
 * later enable asks for a refresh. Subclasses override ChangedTokenNum to render the amount.
 */
using UnityEngine;

public class TokenReciever : MonoBehaviour 
{
    public TOKEN _token;

    /// <summary>
    /// Protected so that subclasses which replace Start can set it.
    /// </summary>
    protected bool isInit = false;

	// Use this for initialization
	void Start () 
    {
        BTLocalUser.Instance.RegistDisplayToken(_token, this.gameObject);
        isInit = true;
	}

    void OnEnable()
    {
        if (isInit)
        {
            BTLocalUser.Instance.RequestResetToken(_token, this.gameObject);
        }
    }


    public virtual void ChangedTokenNum(BTDouble num)
    {
        Debug.Log(" token : " + num.GetStringNum());
    }

}
