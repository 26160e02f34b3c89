using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the PvP rating as text. It registers at Start and, on later enables, refreshes from the
/// PvP controller's current rating.
/// </summary>
public class RecieverPVPRating : BTValueReciever 
{
    private Text _txt;
    private bool isLoad = false;

    void Start()
    {
        _txt = GetComponent<Text>();

        isLoad = true;
        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
    }

    void OnEnable()
    {
        // Skipped on the first enable, which comes before Start has cached the Text.
        if (isLoad)
        {
            int value = BTGameController.Instance.m_pvpC._rating;
            Notify(value);
        }
    }

    public override void Notify(int value)
    {
        _txt.text = string.Format("{0}", value);
    }
}
