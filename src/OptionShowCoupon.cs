/*
 * Gives this object's Button one click handler that opens the coupon popup only after the
 * FIRST_STAGE50 tutorial is marked done.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowCoupon : MonoBehaviour
{
    void Start()
    {
        var btn = GetComponent<Button>();

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => 
        {
            bool isDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
            if (isDone == false)
            {
                // Until that tutorial is done, a common popup opens instead, with arguments 0 and
                // 36.
                PopupManager.Instance.Show(POPUP.COMMON, 0, 36);
            }
            else
                PopupManager.Instance.Show(POPUP.OPTION_COUPON);
        });
    }
}
