/*
 * Keeps the player's mails in memory and reports how many are unclaimed through
 * BTValueChangeDetector. FlagNotifyNewMail clears the loaded flag and reports a count of 1;
 * FlagLoadedMail sets it and has the game controller's mail controller recount. Init must run
 * first, since it creates the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BTMailController : MonoBehaviour {
    private bool _isLoadedMail;
    public List<BTMail> _mails;

    // front mail
    public void Init() {
        _mails = new List<BTMail>();
    }

    public void AddMail(BTMail mail) {
        _mails.Add(mail);
    }

    public void ClearMail() {
        _mails.Clear();
    }

    public bool IsLoadedMail() {
        return _isLoadedMail;
    }

    public void FlagNotifyNewMail() {
        _isLoadedMail = false;
        BTValueChangeDetector.Instance.Detect_Value_Int((int)Form_Value.GameInfo.msg_total, 1);
    }

    public void FlagLoadedMail() {
        _isLoadedMail = true;
        BTGameController.Instance.m_mailC.NotifyMailNum();
    }

    public void CheckDelMail(string mailId) {
        // synchro and receive local reward
        for (int i = 0; i < _mails.Count; i += 1) {
            var mail = _mails[i];
            if (string.Equals(mailId, mail._mailId) == true) {
                mail._isDeleted = true;
                BTLocalUser.Instance.AddToken(mail._tokenReward0, new BTDouble(mail._valReward0));
                if (mail._tokenReward1 != TOKEN.NONE) {
                    BTLocalUser.Instance.AddToken(mail._tokenReward1, new BTDouble(mail._valReward1));
                }
            }
        }
    }

    // mail btn notyfy number
    public void NotifyMailNum() {
        int numNewMail = 0;
        for (int i = 0; i < _mails.Count; i += 1) {
            var mail = _mails[i];
            // Deleted mails drop out of the count, so claiming one lowers the reported number.
            if (mail._isDeleted == false)
                numNewMail++;
        }
        BTValueChangeDetector.Instance.Detect_Value_Int((int)Form_Value.GameInfo.msg_total, numNewMail);
    }
}
