/*
 * Fills the profile labels each time the popup opens. Each label holds a localized caption
 * followed by the value in white rich text, and counts use the n0 format, so 12345 shows with a
 * group separator, such as 12,345 under an English culture.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

public class PopupOptionInfo : MonoBehaviour, IPopup {

    public UnityEngine.UI.Text _tName;
    public UnityEngine.UI.Text _tId;
    public UnityEngine.UI.Text _tTotalRebirth;
    public UnityEngine.UI.Text _tMaxStage;
    public UnityEngine.UI.Text _tTotalMedals;

    public void GoActive()
    {
        _tName.text = $"{BTDataManager.Instance.GetLocalizedString("uiName")}: <color=#ffffff>{BTLocalUser.Instance.GetUserName()}</color>";
        _tId.text = $"{BTDataManager.Instance.GetLocalizedString("uiId")}: <color=#ffffff>{BTLocalUser.Instance.GetUserId()}</color>";
        _tTotalRebirth.text = $"{BTDataManager.Instance.GetLocalizedString("uiTotalRebirth")}: <color=#ffffff>{BTLocalUser.Instance.GetArchievement_totalRebirth():n0}</color>";
        _tMaxStage.text = $"{BTDataManager.Instance.GetLocalizedString("uiMaxStage")}: <color=#ffffff>{BTLocalUser.Instance.GetScore_maxStage():n0}</color>";
        _tTotalMedals.text = $"{BTDataManager.Instance.GetLocalizedString("uiTotalMedals")}: <color=#ffffff>{BTLocalUser.Instance.GetArchievement_totalMedal():n0}</color>"; 
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }
}
