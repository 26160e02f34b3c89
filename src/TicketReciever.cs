using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a ticket count as "(value/max)". The max depends on the category.
/// </summary>
public class TicketReciever : BTValueReciever 
{
    private Text _txt;

    void Start()
    {
        _txt = GetComponent<Text>();

        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
    }

    public override void Notify(int value)
    {
        // Categories other than PVP and DUNGOEN keep 0, so they show "(3/0)". A PVP value of 3
        // shows "(3/5)".
        int max = 0;
        if (_category == VALUE_CHANGE_CATEGORY.PVP)
        {
            max = 5;
        }
        else if (_category == VALUE_CHANGE_CATEGORY.DUNGOEN)
        {
            Debug.LogError("TicketReciever : _category == VALUE_CHANGE_CATEGORY.DUNGOEN");
            max = BTLocalUser.Instance.GetDungoneTotalTicketNum();
        }
        _txt.text = string.Format("({0}/{1})", value, max);
    }
}
