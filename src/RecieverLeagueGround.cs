using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a league ground icon chosen by the value it receives. It registers at Start and, on later
/// enables, refreshes itself from the PvP controller's current ground.
/// </summary>
public class RecieverLeagueGround : BTValueReciever 
{
    private Image _imgGround;
    private bool isLoad = false;

    void Start()
    {
        _imgGround = GetComponent<Image>();

        isLoad = true;
        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
    }

    void OnEnable()
    {
        // Skipped on the first enable, which comes before Start has cached the Image.
        if (isLoad)
        {
            int value = BTGameController.Instance.m_pvpC._ground;
            Notify(value);
        }
    }

    public override void Notify(int value)
    {
        // Any value above 18 uses icon 18.
        value = Mathf.Min(value, 18);
        _imgGround.sprite = BTGameController.Instance.m_spriteProvider._iconGround[value];
    }
}
