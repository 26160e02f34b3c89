/*
 * A rebirth buff effect reads the rebirth level and shows three quest buffs scaled from it, then
 * plays the rebirth_buff animation. The reward buff is +50% per level. The time and cost decreases
 * use 5 and 6 per level, passed through Formula's display conversion and printed with one decimal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupFxRibirthBuff : MonoBehaviour, IPopup
{
	public Animator _aniFx;	
	public Text _tLev;		
	public Text _tQuestRewardBuff;		
	public Text _tQuestTimeBuff;		
	public Text _tQuestCostBuff;		
	
	void Awake()
	{
	}
	
	public void GoActive()
	{		
		int levRebirth = BTLocalUser.Instance.GetLevel_RebirthStage50();
		_tLev.text = string.Format("{0} Lv.{1}", BTDataManager.Instance.GetLocalizedString("uiTitleBuffRebirth"), levRebirth);
		
		// For example, level 3 shows + 150%, and sends 15 and 18 to the conversion.
		int rewardIncreasePercent = 50 * levRebirth;
		_tQuestRewardBuff.text = string.Format("+ {0}%", rewardIncreasePercent);

		int timeDecreasePercent = 5 * levRebirth;
		int timeDecreasePercentForDisplay = Formula.ConvertDisplayDecreasePercent1000(timeDecreasePercent);
		// The converted value is split into tenths; for example, 123 prints - 12.3%.
		int timeDecreasePercentIntPart = timeDecreasePercentForDisplay / 10;
		int timeDecreasePercentPointPart = timeDecreasePercentForDisplay % 10;
		_tQuestTimeBuff.text = string.Format("- {0}.{1}%", timeDecreasePercentIntPart, timeDecreasePercentPointPart);

		int costDecreasePercent = 6 * levRebirth;
		// The time variables are reused here for the cost buff, with the same tenths split.
		timeDecreasePercentForDisplay = Formula.ConvertDisplayDecreasePercent1000(costDecreasePercent);
		timeDecreasePercentIntPart = timeDecreasePercentForDisplay / 10;
		timeDecreasePercentPointPart = timeDecreasePercentForDisplay % 10;
		_tQuestCostBuff.text = string.Format("- {0}.{1}%", timeDecreasePercentIntPart, timeDecreasePercentPointPart);

		_aniFx.SetTrigger("rebirth_buff");
	}

	public void GoActive(UnityAction action)
	{
	}
}
