/*
 * Shows the PvP rating, the ticket count against a cap of 5, and the ticket remain time, all read
 * from the PvP controller each time the popup opens. The match button is wired once in Awake and
 * opens the match popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPvp : MonoBehaviour, IPopup
{
    public Button _btnMatch;
    public Text _tRating;
    public Text _tTickets;
    public Text _tRemainTime;
    // Use this for initialization
    void Awake()
    {
        _btnMatch.onClick.RemoveAllListeners();
        _btnMatch.onClick.AddListener(() =>
        {
            PopupManager.Instance.Show(POPUP.PVP_MATCH, 0, 0, null);
        });
    }

    public void GoActive()
    {
        _tRating.text = string.Format("{0}", BTGameController.Instance.m_pvpC._rating);
        _tTickets.text = string.Format("{0}/{1}", BTGameController.Instance.m_pvpC._tickets, 5);
        int remain = BTGameController.Instance.m_pvpC.GetTicketRemainTime();
        // A remain time of 0 blanks the timer. Any other value is shown as formatted by
        // GetFormatedTimeHMS.
        if (remain == 0)
            _tRemainTime.text = string.Empty;
        else
            _tRemainTime.text = string.Format("{0}", BTFormatter.GetFormatedTimeHMS(remain));
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }
}
