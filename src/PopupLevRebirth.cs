/*
 * A rebirth level popup shows the rebirth level and the quest buffs derived from it. Gold is +50%
 * per level. The time and cost decreases use 5 and 6 per level, passed through Formula's display
 * conversion and printed with one decimal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupLevRebirth : MonoBehaviour, IPopup
{
	public Text _tLevRebirth;
	public Text _tQuestGoldInc;
	public Text _tQuestTimeDec;
	public Text _tQuestCostDec;

	void Awake()
	{		
	}

	public void GoActive()
	{
		int rebirthLev = BTLocalUser.Instance.GetLevel_RebirthStage50();
		_tLevRebirth.text = string.Format("Lv.{0}", rebirthLev);

		// For example, level 4 shows + 200% and sends 20 and 24 to the conversion.
		int goldIncreasePercent = 50 * rebirthLev;
		_tQuestGoldInc.text = string.Format("+ {0}%", goldIncreasePercent);
		int timeDecreasePercent = 5 * rebirthLev;
		int timeDecreasePercentForDisplay = Formula.ConvertDisplayDecreasePercent1000(timeDecreasePercent);
		
		// The converted value is read as tenths of a percent; for example, 57 prints - 5.7%.
		int timeDecreasePercentIntPart = timeDecreasePercentForDisplay / 10;
		int timeDecreasePercentPointPart = timeDecreasePercentForDisplay % 10;
		_tQuestTimeDec.text = string.Format("- {0}.{1}%", timeDecreasePercentIntPart, timeDecreasePercentPointPart);
		
		int costDecreasePercent = 6 * rebirthLev;
		timeDecreasePercentForDisplay = Formula.ConvertDisplayDecreasePercent1000(costDecreasePercent);
		
		// The time variables are reused for the cost decrease, with the same tenths split.
		timeDecreasePercentIntPart = timeDecreasePercentForDisplay / 10;
		timeDecreasePercentPointPart = timeDecreasePercentForDisplay % 10;
		_tQuestCostDec.text = string.Format("- {0}.{1}%", timeDecreasePercentIntPart, timeDecreasePercentPointPart);
	}

	public void GoActive(UnityAction action)
	{
	}	
}
