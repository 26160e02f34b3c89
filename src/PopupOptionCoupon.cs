/*
 * Lets the player type a coupon code and redeem it through the server. GoActive registers with the
 * value-change detector under 10000 the first time it runs, so Notify refreshes the typed code
 * whenever that value changes. ClickCoupon checks the code locally before calling CallUseCoupon.
 * Start registers this object for COUPON_USE replies, which arrive in NotifyReq; that method shows
 * an error or the reward and then clears the entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupOptionCoupon : BTValueReciever, IPopup
{
    public Text _currCoupon;
    public Text _lastCoupon;
    public Text _tWarnning;
    public Button _btnConfirm;
    /// <summary>
    /// Keeps the detector registration to the first open only.
    /// </summary>
    bool isLoad;
    void Start()
    {
        BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.COUPON_USE, gameObject);
    }
    public void GoActive()
    {
        if (!isLoad)
        {
            BTValueChangeDetector.Instance.Regist(10000, this);
            isLoad = true;
        }
        
        // Listeners are cleared before adding, so repeated opens leave only one ClickCoupon
        // handler.
        _btnConfirm.onClick.RemoveAllListeners();
        _btnConfirm.onClick.AddListener(ClickCoupon);
        _currCoupon.text = BTGameController.Instance.m_couponC.GetCurrCouponText();
        string last = BTLocalUser.Instance.GetLastCoupon();
        // A stored last coupon shorter than 7 characters, including an empty one, is shown as
        // blank.
        if (last.Length < 7)
            _lastCoupon.text = string.Empty;
        else
            _lastCoupon.text = last;
        _tWarnning.gameObject.SetActive(false);
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }
    public override void Notify(int value)
    {
        _currCoupon.text = BTGameController.Instance.m_couponC.GetCurrCouponText();
        _tWarnning.gameObject.SetActive(false);
    }

    /// <summary>
    /// The checks run in order: same as the last used coupon, empty, the console code, then length.
    /// Only an 8-character code reaches the server. If the last coupon is also empty, an empty
    /// entry is caught by the first check and shows the already-used message.
    /// </summary>
    void ClickCoupon()
    {
        string one = BTGameController.Instance.m_couponC.GetCurrCouponText();
        if (one == BTLocalUser.Instance.GetLastCoupon())
        {
            _tWarnning.gameObject.SetActive(true);
            _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiAlreadyUsedCoupon");
            return;
        }
        else if (one.Length == 0)
        {
            _tWarnning.gameObject.SetActive(true);
            _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponEmpty");
            return;
        }
        // This entry toggles the Console component on the main camera instead of being redeemed.
        if (one == "CONSOLE_CODE")
        {
            Console c = Camera.main.GetComponent<Console>();
            c.ShowToggle();
            return;
        }
        if (one.Length != 8)
        {
            _tWarnning.gameObject.SetActive(true);
            _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError0");
            return;
        }
        BTLambdaAPI.Instance.CallUseCoupon(one);
    }

    public void NotifyReq(System.Collections.IDictionary dict)
    {
        BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
        // The warning label is made visible for any reply, but its text is only set for
        // COUPON_USE.
        _tWarnning.gameObject.SetActive(true);
        if (req == BT_REQUEST.COUPON_USE)
        {
            if (dict.Contains("errorCode"))
            {
                // Error codes 2 and 4 both show the already-used message. Codes outside 0 to 4
                // fall to the uiCouponError5 text.
                int errCode = System.Convert.ToInt32(dict["errorCode"]);
                if (errCode == 0)
                    _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError0");
                else if (errCode == 1)
                    _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError1");
                else if (errCode == 2)
                    _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiAlreadyUsedCoupon");
                else if (errCode == 3)
                    _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError3");
                else if (errCode == 4)
                    _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiAlreadyUsedCoupon");
                else
                    _tWarnning.text = BTDataManager.Instance.GetLocalizedString("uiCouponError5");

            }
            else
            {
                // A successful reply carries a token type and a count. The type picks the
                // localized token_{type} name. For example, token 3 with value 100 fills
                // uiCouponGet with 100 and the token_3 string.
                int type = System.Convert.ToInt32(dict["token"]);
                int cnt = System.Convert.ToInt32(dict["value"]);
                string word = BTDataManager.Instance.GetLocalizedString($"token_{type}");
                _tWarnning.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiCouponGet"), cnt, word);
                // The last coupon is read again here, so the label shows whatever BTLocalUser
                // holds after the reply.
                string last = BTLocalUser.Instance.GetLastCoupon();
                if (last.Length < 7)
                    _lastCoupon.text = string.Empty;
                else
                    _lastCoupon.text = last;
                // The entry is cleared and redrawn so the redeemed code is not left in the field.
                BTGameController.Instance.m_couponC.Reset();
                _currCoupon.text = BTGameController.Instance.m_couponC.GetCurrCouponText();
            }
            
        }
    }
}
