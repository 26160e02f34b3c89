using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a league tier icon based on the ground value. Ground 0 hides the icon, and other grounds
/// cycle through three tier icons. After Start it refreshes on enable from the PvP controller's
/// ground.
/// </summary>
public class RecieverLeagueTier : BTValueReciever 
{
    private Image _imgTier;
    private bool isLoad = false;

    void Start()
    {
        _imgTier = GetComponent<Image>();

        isLoad = true;
        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
    }

    void OnEnable()
    {
        if (isLoad)
        {
            int value = BTGameController.Instance.m_pvpC._ground;
            Notify(value);
        }
    }

    public override void Notify(int value)
    {
        int tier = 0;
        if (value == 0)
        {
            tier = 0;
            // A clear colour hides the image without disabling it.
            _imgTier.color = Color.clear;
        }
        else
        {
            // (value - 1) % 3 maps ground 1 to tier 0, 2 to 1, 3 to 2 and 4 back to 0.
            int temp = Mathf.Max(value-1, 0);
            tier = temp % 3;
            _imgTier.color = Color.white;
            _imgTier.sprite = BTGameController.Instance.m_spriteProvider._iconTier[tier];
        }


    }
}
