/*
 * Uploads the current save and shows the code the server returns for it. GoActive shows any stored
 * temporary code and wires the confirm button. Pressing the button serializes the save with
 * SAVELOAD_1, sends it, registers this object for the SAVE reply and disables itself. NotifyReq
 * then shows an error popup or the new code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using UnityEngine.UI;

public class PopupOptionSave : MonoBehaviour, IPopup
{
    public Text _tCode;
    public Button _btnConfirm;

    public void Awake()
    {
    }

    public void GoActive()
    {
        string save = BTLocalUser.Instance.GetTmpCode();
        // An empty stored code leaves the label's current text in place.
        if (save != string.Empty)
            _tCode.text = save;

        _btnConfirm.interactable = true;
        _btnConfirm.onClick.RemoveAllListeners();
        _btnConfirm.onClick.AddListener(()=>
        {
            bool re;
            string data = SAVELOAD_1.SaveUserData(out re, true);
            // When serialization reports failure, a common popup is shown and nothing is sent.
            if (!re)
            {
                PopupManager.Instance.Show(POPUP.COMMON, 0, 63, null);
                return;
            }
            BTLambdaAPI.Instance.CallSave(data);
            BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.SAVE, gameObject);
            _btnConfirm.interactable = false;
        });
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }

    public void NotifyReq(System.Collections.IDictionary dict)
    {
        BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
        if (req == BT_REQUEST.SAVE)
        {
            // Error code 1 has its own popup, and every other code shares another. The confirm
            // button is only re-enabled when GoActive runs again.
            if (dict.Contains("errorCode"))
            {
                int cd = System.Convert.ToInt32(dict["errorCode"]);
                if (cd == 1)
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 52, null);
                else
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 53, null);
                return;
            }
            else
            {
                string code = System.Convert.ToString(dict["code"]);
                _tCode.text = code;
            }
        }

    }
}
