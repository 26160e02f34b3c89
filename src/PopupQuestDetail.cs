/*
 * Fills a quest's detail popup from the quest index supplied through PanelParam. Reward, duration
 * and upgrade cost are each shown three ways: the unbuffed value, the relic buff percentage, and
 * the value after the buff. The quest's buff line then shows one of three states by comparing the
 * index with the player's quest-buff level. These are the next buff to open, a buff still waiting
 * on earlier ones, or an unlocked buff that is active or needs a higher quest level.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupQuestDetail : MonoBehaviour, IPopup {
	public Image _imgIcon;

	public Text _tTitle;
	public Text _tNameQuest;
	public Text _tLevQuest;
	
	public Text _tBaseReward;
	public Text _tBaseTime;
	public Text _tBaseUpgrade;
	
	public Text _tBuffReward;
	public Text _tBuffTime;
	public Text _tBuffUpgrade;
	
	public Text _tReward;
	public Text _tTime;
	public Text _tUpgrade;

	public Text _tQuestBuffDesc;
	public Text _tQuestBuff;

	/// <summary>
	/// The popup's data arrives only through the PanelParam component on the same object, so it
	/// must be set before GoActive runs.
	/// </summary>
	public void GoActive() {
		PanelParam param = this.GetComponent<PanelParam>();
		int itemIndex = param.GetParamIndex();

		_imgIcon.sprite = BTGameController.Instance.m_spriteProvider._iconQuests [itemIndex];

		// item info
		_tTitle.text = string.Format("{0} {1}", BTDataManager.Instance.GetLocalizedString("uiQuest"), itemIndex + 1);
		// The quest index is zero-based; the title adds 1 to it, while the name key uses the raw
		// index.
		_tNameQuest.text = BTDataManager.Instance.GetLocalizedString(string.Format("q{0}", itemIndex));

		QuestData temp = BTGameController.Instance.m_questC.GetQuestData(itemIndex);
		// The stored level is zero-based, so level 0 displays as "Lv.1".
		_tLevQuest.text = string.Format("Lv.{0}", (temp._level.GetValue() + 1));

		BT_DB.QuestParam tempParamQuest = BTDataManager.Instance.GetQuestInfo(itemIndex);

		// tempDouble is the reward gained per level; tempDouble2 is a copy raised by the relic
		// gold bonus.
		BTDouble tempDouble = new BTDouble(tempParamQuest.RewardLevupF, tempParamQuest.RewardLevupJ);
		int buffGoldIncrease = BTGameController.Instance.m_relicC.GetQuestGoldIncreaseEffect();
		BTDouble tempDouble2 = new BTDouble(tempDouble);
		tempDouble2.IncreaseEffect(buffGoldIncrease);
		BTDouble tempReward = new BTDouble(tempParamQuest.RewardF, tempParamQuest.RewardJ);
		BTDouble tempReward2 = new BTDouble(tempReward);
		tempReward2.IncreaseEffect(buffGoldIncrease);

		// Reward = base reward + per-level increment × stored level, worked out once unbuffed and
		// once with both parts buffed. At stored level 3 the figure is base + 3 × increment.
		tempDouble.Multiple(temp._level.GetValue());
		tempDouble2.Multiple(temp._level.GetValue());
		tempReward.Add(tempDouble);
		tempReward2.Add(tempDouble2);

		_tBaseReward.text = string.Format("{0} <color=#FFFFFFFF>{1}</color>", BTDataManager.Instance.GetLocalizedString("questReward:"), tempReward.GetStringNum());
		_tBuffReward.text = string.Format("+{0}%", buffGoldIncrease);
		_tReward.text = string.Format("{0}", tempReward2.GetStringNum());

		int buffTimeDecrease = BTGameController.Instance.m_relicC.GetQuestTimeDecreaseEffect();
		string buffTimeDecreaseString = BTGameController.Instance.m_relicC.GetDisplayEffectValue(Defs.RELIC_EFFECT.QUEST_TIME_DECREASE, buffTimeDecrease);
		// The shown duration is the table time reduced by the relic time effect, and the middle
		// label shows that effect's display string.
		int questTimeDecreased = Formula.DecreaseEffect(tempParamQuest.Time, buffTimeDecrease);
		
		_tBaseTime.text = string.Format("{0} <color=#FFFFFFFF>{1}</color>", BTDataManager.Instance.GetLocalizedString("questTime:"), BTFormatter.GetFormatedTimeHMS(tempParamQuest.Time));
		_tBuffTime.text = string.Format("-{0}%", buffTimeDecreaseString);
		_tTime.text = string.Format("{0}", BTFormatter.GetFormatedTimeHMS(questTimeDecreased));

		// The base upgrade label is CostUpgrade × (stored level + 1), e.g. ×3 at stored level 2.
		// The final label comes from the quest controller's own upgrade-cost calculation, not from
		// this value.
		BTDouble tmpCost = new BTDouble (tempParamQuest.CostUpgradeF, tempParamQuest.CostUpgradeJ);
		tmpCost.Multiple(temp._level.GetValue() + 1);

		BTDouble tmpLevelCost = BTGameController.Instance.m_questC.GetCurrUpgradeCost (tempParamQuest, temp._level.GetValue ());

		int buffUpgradeDecrease = BTGameController.Instance.m_relicC.GetQuestUpgradeCostDecreaseEffect();
		string buffUpgradeDecreaseString = BTGameController.Instance.m_relicC.GetDisplayEffectValue(Defs.RELIC_EFFECT.QUEST_UPGRADE_COST_DECREASE, buffUpgradeDecrease);

		_tBaseUpgrade.text = string.Format("{0} <color=#FFFFFFFF>{1}</color>", BTDataManager.Instance.GetLocalizedString("questUpgrade:"), tmpCost.GetStringNum());

		_tBuffUpgrade.text = string.Format("-{0}%", buffUpgradeDecreaseString);
		_tUpgrade.text = string.Format("{0}", tmpLevelCost.GetStringNum());

		// 퀘스트 버프
		// curr level 은 준비된 레벨.
		_tQuestBuffDesc.text = BTDataManager.Instance.GetLocalizedString("uiQuestBuffDesc");
		int buffLevel = BTLocalUser.Instance.GetLevel_QuestBuff();
		// Example with buff level 2: index 3 is next to open and shows its open condition, index 5
		// waits on earlier buffs, and index 1 counts as unlocked.
		if (itemIndex == buffLevel + 1) {
			// 다음으로 오픈할 버프
			_tQuestBuff.text = string.Format( BTDataManager.Instance.GetLocalizedString("uiQuestBuffOpenCondition"), tempParamQuest.BuffOenCondition);
			_tQuestBuff.color = new Color(0.474f, 0.474f, 0.474f);
		} else if (itemIndex > buffLevel) {
			// 아직 앞의 버프들을 열어야 한다. 다음꺼는 바뀐다.
			_tQuestBuff.text = BTDataManager.Instance.GetLocalizedString("uiQuestBuffOpenConditionPrev");
			_tQuestBuff.color = new Color(0.474f, 0.474f, 0.474f);
		} else {
			// 퀘스트 버프 개방되었니?
			bool isActive = (temp._level.GetValue() + 1) >= tempParamQuest.BuffLevActive;
			// The buff's name key and display value come from the quest table's BuffIndex and
			// BuffValue; BuffIndex is also cast to a relic effect for formatting.
			string strKey = BTDataManager.Instance.GetLocalizedString(string.Format("re{0}", tempParamQuest.BuffIndex));
			int value = tempParamQuest.BuffValue;
			if (isActive == true) {
				// An active buff is drawn green in the rich text and also through the Text color.
				string str = string.Format("<color=#5EF738FF>{0}: {1}%</color>", strKey, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)tempParamQuest.BuffIndex, value));
				_tQuestBuff.text = str;
				_tQuestBuff.color = new Color(0.36f, 0.97f, 0.22f);
			} else {
				// An inactive buff is drawn grey and gets the localized condition naming
				// BuffLevActive, the quest level it needs.
				string str = string.Format("<color=#757173FF>{0}: {1}%</color> <color=#AF864FFF>{2}</color>", strKey, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)tempParamQuest.BuffIndex, value), string.Format(BTDataManager.Instance.GetLocalizedString("uiQuestBuffCondition"), tempParamQuest.BuffLevActive));
				_tQuestBuff.text = str;
				_tQuestBuff.color = new Color(0.474f, 0.474f, 0.474f);
			}
		}
	}
	
	public void GoActive(UnityEngine.Events.UnityAction action) {
	}

}
