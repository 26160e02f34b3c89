/*
 * A daily reward effect popup formats the localized uiDailyRewardDesc text with the PanelParam
 * index, then closes itself through a named timer that calls DelayClosePopup after 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupFxDailyReward : MonoBehaviour, IPopup
{
	public Text _desc;
	
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramIndex = param.GetParamIndex();
		_desc.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiDailyRewardDesc"), paramIndex);		

		//close popup	
		BTGameController.Instance.m_magicC.Stop_Timer(gameObject, "DelayClosePopup");
		// Any pending DelayClosePopup timer on this object is stopped first, so reopening restarts
		// the countdown.
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "DelayClosePopup", 2.5f);
	}
	
	public void DelayClosePopup()
	{
		PopupManager.Instance.ClosePopupIfAlive(POPUP.FX_DAILY_REWARD);
	}

	public void GoActive(UnityAction action)
	{
	}
}
