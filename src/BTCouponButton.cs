/*
 * One key of a coupon keypad: each click deletes a character, clears the entry, or appends this
 * key's character to the coupon controller, then reports a value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTCouponButton : MonoBehaviour
{
    public char _ch;
    public bool _isBackKey = false;
    public bool _isResetKey = false;

    void Start()
    {
        Button button = this.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
			
            // The back flag wins over the reset flag when both are set; _ch is appended only when
            // neither is set.
            if(_isBackKey)
            {
				BTGameController.Instance.m_couponC.BackSpace();
            }
            else if(_isResetKey)
            {
                BTGameController.Instance.m_couponC.Reset();
            }
            else
            {
                BTGameController.Instance.m_couponC.AppendChar(_ch);
            }
			BTValueChangeDetector.Instance.Detect_Value_Int(10000, 0);
        });
    }
}
