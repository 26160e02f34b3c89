/*
 * Drives the PvP main screen, covering the rating, tickets, ticket timer, league title and match
 * button. Show toggles the view; when shown, it blanks the info if the controller is not yet
 * loaded and rebinds the match button. Clear sets placeholder text and disables the controls until
 * RefreshInfo fills in real values, marks the controller loaded and re-enables them.
 * RefreshLeagueClose does the same blanking and shows a league-closed title instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTPvpMain : MonoBehaviour
{
    public Button _btnMatch;
    public Text _tTitle;
    public Text _tName;
    public Text _tRating;
    public Text _tTickets;
    public Text _tRemainTime;

    public Toggle _toggleRanking;
    public Toggle _toggleRecord;

    bool isLoaded = false;

    void Awake() {
    }

    public void Show(bool isShow) {
        gameObject.SetActive(isShow);

        if (isShow) {
            if (!BTGameController.Instance.m_pvpC.IsLoaded()) {
                Clear();
            }

            // Rebinding on every Show keeps a single handler on the button.
            _btnMatch.onClick.RemoveAllListeners();
            _btnMatch.onClick.AddListener(() => {
                bool isAlreadyMatched = BTGameController.Instance.m_pvpC.IsAlreadyMatched();
                // An existing match opens the match popup instead of requesting a new one.
                if (isAlreadyMatched) {
                    PopupManager.Instance.Show(POPUP.PVP_MATCH, 0, 0, null);
                } else {
                    BTGameController.Instance.m_pvpC.RequestPVPMatch(false);
                }
            });
        }
    }

    public void Clear() {
        _tRating.text = "...";
        // The ticket cap is fixed at 5, so the placeholder reads "(?/5)".
        _tTickets.text = string.Format("({0}/{1})", "?", 5);
        _tRemainTime.text = string.Empty;

        _btnMatch.interactable = false;
        _toggleRanking.interactable = false;
        _toggleRecord.interactable = false;
    }

    public void RefreshInfo() {
        // Marking the controller loaded lets the next Show skip Clear and keep these values.
        BTGameController.Instance.m_pvpC.SetLoaded(true);

        // The title combines two localized strings with the formatted time left until the league
        // closes.
        _tTitle.text = string.Format("<color=#ffffff>{0}</color> <color=#FFE7BDFF>({1}</color> {2}<color=#FFE7BDFF>)</color>", BTDataManager.Instance.GetLocalizedString("uiLeagueTitle"), BTDataManager.Instance.GetLocalizedString("uiLeagueRemainTime:"), BTFormatter.GetFormatedDateDiff(BTGameController.Instance.m_pvpC._secCloseLeague));

        _tName.text = BTLocalUser.Instance.GetUserName();
        _tRating.text = string.Format("{0}", BTGameController.Instance.m_pvpC._rating);
        _tTickets.text = string.Format("({0}/{1})", BTGameController.Instance.m_pvpC._tickets, 5);

        int ticketRemainTime = BTGameController.Instance.m_pvpC.GetTicketRemainTime();
        // A value of zero means there is no countdown, so the label is left empty.
        if (ticketRemainTime == 0) {
            _tRemainTime.text = string.Empty;
        } else {
            _tRemainTime.text = string.Format("{0}", BTFormatter.GetFormatedTimeHMS(ticketRemainTime));
        }


        _btnMatch.interactable = true;
        _toggleRanking.interactable = true;
        _toggleRecord.interactable = true;
    }

    public void RefreshLeagueClose() {
        // Clear leaves the match button and toggles disabled while the league is closed.
        Clear();
        _tTitle.text = string.Format("<color=#ffffff>{0}</color> <color=#FFE7BDFF>{1}</color>", BTDataManager.Instance.GetLocalizedString("uiLeagueClose:"), BTDataManager.Instance.GetLocalizedString("uiLeagueCloseDesc"));
    }
}
