/*
 * Minion detail popup that refreshes its three panels on activation and can show an arrow hinting
 * at reinforcement.
 */
using UnityEngine;

public class PopupMinionDetail : MonoBehaviour, IPopup
{
    public PanelMinionBasic _minionBasic;
    public PanelMinionDetail _minionDetail;
    public PanelMinionRev _minionRev;
    public GameObject _fxArrowReinforce;

    void Awake()
    {
        _fxArrowReinforce.SetActive(false);
    }

    public void GoActive()
    {
        _minionDetail.ShowInit();
        RefreshDisplayAll();
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
        
    }
    /// <summary>
    /// Redraws the basic, detail and rev panels, hides the arrow, then shows it again only when
    /// disableArrow is false, the PanelParam item id is non-zero and the first-reinforce tutorial
    /// is not done. For example, opening with itemId 5 before that tutorial shows the arrow.
    /// </summary>
    public void RefreshDisplayAll(bool disableArrow = false)
    {
        _minionBasic.RefreshDisplay();
        _minionDetail.RefreshDisplay();
        _minionRev.RefreshDisplay();

        _fxArrowReinforce.SetActive(false);
        PanelParam pp = GetComponent<PanelParam>();
        uint intParam = pp.GetParam();

        bool tuteDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_MINION_REINFORCE);
        if(!disableArrow && intParam != 0 && !tuteDone)
        {
            _fxArrowReinforce.SetActive(true);
        }
    }

    public void UnactiveArrowReinforce()
    {
        _fxArrowReinforce.SetActive(false);
    }

}
