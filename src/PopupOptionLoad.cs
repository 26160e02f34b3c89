/*
 * Restores a saved game from a code the player types. GoActive registers under 13000 the first
 * time it runs, so Notify keeps the shown code current. It also resets the title and description
 * and shows the normal load button with the rebirth button hidden. Each button sends the code
 * after a length check and disables itself until NotifyReq handles the LOAD reply. That reply
 * shows an error popup, switches the popup into rebirth-code mode, or overwrites local user data
 * with the returned save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupOptionLoad : BTValueReciever, IPopup
{
    public Text _currCode;
    public Button _btnConfirm;
    public Button _btnConfirmRebirth;
    public Button _btnClose;
    public Text _tDesc;
    public Text _tTitle;

    /// <summary>
    /// Keeps the detector registration to the first open only.
    /// </summary>
    bool isLoad;

    void Start()
    {
        BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.LOAD, gameObject);
    }
    public void GoActive()
    {
        if (!isLoad)
        {
            RegistVCDPrivate();
            isLoad = true;
        }
        _tTitle.text = BTDataManager.Instance.GetLocalizedString("uiLoadOption");
        _tTitle.color = Color.white;

        // Both buttons are re-enabled and rewired on each open, which also undoes the rebirth-mode
        // swap made in NotifyReq.
        _btnConfirm.interactable = true;
        _btnConfirm.gameObject.SetActive(true);
        _btnConfirm.onClick.RemoveAllListeners();
        _btnConfirm.onClick.AddListener(ClickLoad);

        _btnConfirmRebirth.interactable = true;
        _btnConfirmRebirth.gameObject.SetActive(false);
        _btnConfirmRebirth.onClick.RemoveAllListeners();
        _btnConfirmRebirth.onClick.AddListener(ClickLoadRebirth);

        _tDesc.text = BTDataManager.Instance.GetLocalizedString("uiLoadDesc");
        SetCurrCodePrivate();
    }
    void RegistVCDPrivate()
    {
        BTValueChangeDetector.Instance.Regist(13000, this);
    }
    void SetCurrCodePrivate()
    {
        _currCode.text = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }
    public override void Notify(int value)
    {
        _currCode.text = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();
    }

    void ClickLoad()
    {
        string one = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();
        // Codes shorter than 8 characters are turned away with a common popup and never sent.
        if (one.Length < 8)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, 54, null);
            return;
        }
        // The button stays disabled until NotifyReq re-enables it, which blocks a second request
        // while one is pending.
        _btnConfirm.interactable = false;
        BTLambdaAPI.Instance.CallLoad(one);
    }

    void ClickLoadRebirth()
    {
        string one = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();
        if (one.Length < 8)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, 54, null);
            return;
        }
        _btnConfirmRebirth.interactable = false;
        BTLambdaAPI.Instance.CallLoadRebirth(one);
    }

    public void NotifyReq(System.Collections.IDictionary dict)
    {
        BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
        // Both buttons are unlocked before the request type is checked, so any reply frees them.
        _btnConfirm.interactable = true;
        _btnConfirmRebirth.interactable = true;
        if (req == BT_REQUEST.LOAD)
        {
            if (dict.Contains("errorCode"))
            {
                int cd = System.Convert.ToInt32(dict["errorCode"]);
                // Error codes other than 1 and 2 share one popup.
                if (cd == 1)
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 55, null);
                else if (cd == 2)
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 56, null);
                else
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 57, null);
                return;
            }
            else
            {
                // A reply holding this key puts the popup into rebirth mode: the load button is
                // swapped for the rebirth button, the entry is cleared and the title turns green.
                // The next code is then sent through ClickLoadRebirth.
                if (dict.Contains("abcde123"))
                {
                    _btnConfirm.gameObject.SetActive(false);
                    _btnConfirmRebirth.gameObject.SetActive(true);
                    _tDesc.text = BTDataManager.Instance.GetLocalizedString("uiLoadRebirthDesc");
                    BTGameController.Instance.m_couponC.Load_Reset();
                    _currCode.text = BTGameController.Instance.m_couponC.Load_GetCurrLoadCodeText();
                    _tTitle.text = BTDataManager.Instance.GetLocalizedString("uiLoadOptionRebirth");
                    _tTitle.color = Color.green;
                }
                else if (dict.Contains("is_rebirth_code"))
                {
                    // The close button is locked once local data is about to be overwritten.
                    _btnClose.interactable = false;
                    string data = System.Convert.ToString(dict["data"]);
                    int ver = System.Convert.ToInt32(dict["ver"]);
                    Debug.Log(" ver : " + ver);
                    // Version 0 data goes through SAVELOAD_0 and sets the imtmp_0 preference to 1.
                    // Any other version uses SAVELOAD_1.
                    if (ver == 0)
                    {
                        SAVELOAD_0.OverWriteUserData(data);
                        PlayerPrefs.SetInt("imtmp_0", 1);
                    }
                    else
                        SAVELOAD_1.OverWriteUserData(data);
                    BTLocalUser.Instance.DisableSaveData();
                    PopupManager.Instance.Show(POPUP.LOAD_COMPLETE, 0, 0, null);
                }
                else
                {
                    _btnClose.interactable = false;
                    string code = System.Convert.ToString(dict["code"]);
                    string data = System.Convert.ToString(dict["data"]);
                    int ver = System.Convert.ToInt32(dict["ver"]);
                    Debug.Log(" ver : " + ver);
                    if (ver == 0)
                    {
                        SAVELOAD_0.OverWriteUserData(data);
                        PlayerPrefs.SetInt("imtmp_0", 1);
                    }
                    else
                        SAVELOAD_1.OverWriteUserData(data);
                    BTLocalUser.Instance.DisableSaveData();

                    // Unlike the rebirth branch, this branch reports the code from the reply back
                    // through CallLoadUsed and shows a common popup instead of LOAD_COMPLETE.
                    BTLambdaAPI.Instance.CallLoadUsed(code);
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 58, null);
                }
                
            }
        }
    }
}
