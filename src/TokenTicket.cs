/*
 * Shows the dungeon ticket count over the dungeon ticket total. It keeps the base Start, so the
 * base class does the registration.
 */
using UnityEngine;
using UnityEngine.UI;

public class TokenTicket : TokenReciever 
{
    private Text _txt;
    /// <summary>
    /// Awake runs before the base Start registers, so the Text is ready before any update.
    /// </summary>
    void Awake()
    {
        _txt = GetComponent<Text>();
    }

    public override void ChangedTokenNum(BTDouble num)
    {
        int total = BTLocalUser.Instance.GetDungoneTotalTicketNum();

        _txt.text = string.Format("{0} / {1}", num.GetInt1000ForSecure(), total);
    }
}
