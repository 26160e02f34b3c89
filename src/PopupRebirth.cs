/*
 * Shows a rebirth popup whose reward is the current floor's rebirth reward plus a 10% bonus per
 * purchased ID_6 shop item. GoActive fills the reward text, and Awake wires two buttons: a normal
 * rebirth and a doubled one gated on 500 diamonds. Each button recomputes the reward, saves user
 * data, and only on a successful save calls CallStartRebirth with the returned save key.
 */
using UnityEngine;
using UnityEngine.UI;
using selnevio;

public class PopupRebirth : MonoBehaviour, IPopup
{
    public Text _tRebirthReward;
    public Text _tRewardTwice;

    public Button _btnRebirth;
    public Button _btnRebirthTwice;

	void Awake () {
        _btnRebirth.onClick.RemoveAllListeners();
        _btnRebirth.onClick.AddListener(() =>
        {
            int nowFloor = BTLocalUser.Instance.GetCurrentFloor();
            int reward = BTDataManager.Instance.GetRebirthReward(nowFloor);
            
            int numShopItems = BTLocalUser.Instance.GetNumBuyShopItem((int)CsConst.SHOP_CSV_ID.ID_6);
            // The float product is truncated to int: reward 200 with 3 items gives 200 * 0.3 = 60,
            // so 260 is sent; with 0 items the bonus is 0 and the reward stays unchanged.
            int bonusReward = (int)((float)reward * (0.1f * numShopItems));
            if (bonusReward > 0) reward += bonusReward; 

            // Reads the same ID_6 purchase count as numShopItems and passes it on as the rebirth
            // point value.
            int rebirthPoint = BTLocalUser.Instance.GetNumBuyShopItem((int)CsConst.SHOP_CSV_ID.ID_6);
            int minionMaxReinforce = BTGameController.Instance.m_myDeckC.GetMinionMaxReinforce();
            int minionMaxLev = BTGameController.Instance.m_myDeckC.GetMinionMaxLev();

            bool IsSaveSuccess = false;
            // On a failed save a common popup shows and the handler returns, so the rebirth call
            // is never made without a save key.
            string saveKey = SAVELOAD_1.SaveUserData(out IsSaveSuccess, true);
            if (!IsSaveSuccess)
            {
                PopupManager.Instance.Show(POPUP.COMMON, 0, 63, null);
                return;
            }

            BTLambdaAPI.Instance.CallStartRebirth(nowFloor, reward , false, rebirthPoint,
    minionMaxReinforce, minionMaxLev , saveKey );
        });

        _btnRebirthTwice.onClick.RemoveAllListeners();
        _btnRebirthTwice.onClick.AddListener(() =>
        {
            // When IsFullToken returns false for 500 diamonds, a common popup shows and nothing
            // else runs.
            if(BTLocalUser.Instance.IsFullToken( TOKEN.DIAMOND , 500 ) == false )
            {
                PopupManager.Instance.Show(POPUP.COMMON, 0, 0, null);
                return;
            }

            int nowFloor = BTLocalUser.Instance.GetCurrentFloor();
            int reward = BTDataManager.Instance.GetRebirthReward(nowFloor);

            int numShopItems = BTLocalUser.Instance.GetNumBuyShopItem((int)CsConst.SHOP_CSV_ID.ID_6);
            int bonusReward = (int)((float)reward * (0.1f * numShopItems));
            if (bonusReward > 0) reward += bonusReward;

            // Doubling comes after the bonus, so 260 becomes 520.
            reward *= 2;

            int rebirthPoint = BTLocalUser.Instance.GetNumBuyShopItem((int)CsConst.SHOP_CSV_ID.ID_6);
            int minionMaxReinforce = BTGameController.Instance.m_myDeckC.GetMinionMaxReinforce();
            int minionMaxLev = BTGameController.Instance.m_myDeckC.GetMinionMaxLev();

            bool IsSaveSuccess = false;
            string saveKey = SAVELOAD_1.SaveUserData(out IsSaveSuccess, true);
            if (!IsSaveSuccess)
            {
                PopupManager.Instance.Show(POPUP.COMMON, 0, 63, null);
                return;
            }

            BTLambdaAPI.Instance.CallStartRebirth(nowFloor, reward, true, rebirthPoint, minionMaxReinforce, minionMaxLev, saveKey);
        });
	}

    public void GoActive()
    {
        int nowFloor = BTLocalUser.Instance.GetCurrentFloor();
        int reward = BTDataManager.Instance.GetRebirthReward(nowFloor);
        int numShopItems = BTLocalUser.Instance.GetNumBuyShopItem((int)CsConst.SHOP_CSV_ID.ID_6);
        int bonusReward = (int)((float)reward * (0.1f * numShopItems));
        // The text shows base and bonus separately, such as "200 +60", while the handlers send
        // their sum.
        if (bonusReward > 0) _tRebirthReward.text = string.Format( "{0} <color=#885A00FF>+{1}</color>", reward , bonusReward );
        else _tRebirthReward.text = string.Format( "{0}", reward );
        // Shows the same 500 that the doubled button checks.
        _tRewardTwice.text = string.Format("{0}", 500);
    }
    public void GoActive(UnityEngine.Events.UnityAction action) { /*nothing*/ }
}
