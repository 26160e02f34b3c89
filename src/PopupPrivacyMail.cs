/*
 * On confirm, opens the device mail client with a prefilled support message and then closes the
 * top popup. The body carries the device model, app version, user id and user name.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using UnityEngine.UI;

public class PopupPrivacyMail : MonoBehaviour, IPopup
{
    public Button _btnConfirm;

    public void Awake()
    {
    }
    public void GoActive()
    {
        _btnConfirm.onClick.RemoveAllListeners();
        _btnConfirm.onClick.AddListener(() =>
        {
            SendEmail();
            PopupManager.Instance.CloseLastPopup();
        });
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }

    void SendEmail()
    {
        string email = "support@gamestudio.example";
        string subject = MyEscapeURL("(무한용병단) 문의 메일");
        string device = SystemInfo.deviceModel;
        string ver = Application.version;
        string uid = BTLocalUser.Instance.GetUserId();
        string uname = BTLocalUser.Instance.GetUserName();
        string body = MyEscapeURL($"{device}, {ver}, {uid}, {uname} ");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
