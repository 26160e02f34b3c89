/*
 * Drives the quest list: builds each quest's state from saved data and the quest table, shows it
 * in a reusable table view, and handles opening, starting, upgrading and auto-running quests paid
 * in gold or diamonds. Init must run first; it creates the list and the timer controller and then
 * calls Reset, which also grants gold that auto quests earned over the gap since the last save.
 * Timing lives in the sibling BTUpgradeController, which is given a quest index and a cycle
 * length. CompleteQuest and UpdateQuest are public entry points keyed by that same index. Costs,
 * rewards and cycle times are recomputed on demand from table values and relic effects rather than
 * cached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Tacticsoft;
using UnityEngine.Analytics;

public class BTQuestController : MonoBehaviour, ITableViewDataSource
{
    /// <summary>
    /// Set at the end of Reset; until then Update returns at once, so the per-frame pass never
    /// reads an unbuilt list.
    /// </summary>
    bool _isInited;

    BTGameController m_gc;

    public TopMenuQuest _topMenuQuest;
    BTUpgradeController _upgradeC;

    List<QuestData> _questDataList;
    /// <summary>
    /// Quests with an index below this value run automatically. It is also the index of the next
    /// quest that can be bought into auto mode, and it equals the list count once every quest is
    /// auto.
    /// </summary>
    int _indexNextAuto;

    /// <summary>
    /// How long a long press must be held before each press event upgrades by 10, 100 and 1000
    /// levels.
    /// </summary>
    const float timeForBy10 = 3.0f;
    const float timeForBy100 = 6.0f;
    const float timeForBy1000 = 9.0f;
    /// <summary>
    /// Long-press step: 0 is idle, and 1, 2, 3 and 4 mean steps of 1, 10, 100 and 1000 levels.
    /// Update raises it by hold time; UpgradeBy lowers it when a step is unaffordable.
    /// </summary>
    int _isLongUpgradeStatus;
    float _elapsForLong;
    /// <summary>
    /// Once set, Update skips the matching step for the rest of the press; ClickEndLong clears all
    /// three.
    /// </summary>
    bool _isLimitLong1000;
    bool _isLimitLong100;
    bool _isLimitLong10;

    BTNotifier _notifier;

    public TableViewCell m_cellPrefab;
    public TableView m_tableView;

    /// <summary>
    /// Must be called before any other use. Reset relies on the list and the timer controller
    /// created here, and the table gets its data source only after Reset has filled the list.
    /// </summary>
    public void Init()
    {
         _isLongUpgradeStatus = 0;
         _elapsForLong = 0;
         _isLimitLong1000 = false;
         _isLimitLong100 = false;
         _isLimitLong10 = false;

        m_gc = GetComponentInParent<BTGameController>();

        _upgradeC = GetComponent<BTUpgradeController>();
        _upgradeC.Init(0.03f);
        _questDataList = new List<QuestData>();

        _notifier = new BTNotifier();

        Reset();

        m_tableView.dataSource = this;
    }

    /// <summary>
    /// Rebuilds every quest from saved data; a quest with no save entry becomes closed at level 0.
    /// Auto quests earn whole cycles for the time since the last save and then restart a fresh
    /// cycle, while manual quests resume only if they were saved as running.
    /// </summary>
    public void Reset()
    {
        _questDataList.Clear();

        _indexNextAuto = BTLocalUser.Instance.GetLoadedQuestNextAutoIndex();
        double lastTime = BTLocalUser.Instance.GetLoadedQuestLastTime();
        int max = BTDataManager.Instance.GetQuestsNum();

        var nowSec = Formula.GetUnixTimeStampUTC();

        var totalRewards = new BTDouble(0);

        for (int i = 0; i < max; ++i)
        {
            var questSave = BTLocalUser.Instance.GetLoadedQuestInfo(i);
            
            QuestData questInfo;

            if (questSave != null)
            {
                BT_DB.QuestParam questPrm = BTDataManager.Instance.GetQuestInfo(i);

                bool isAuto = i < _indexNextAuto;
                questInfo = new QuestData(i, questSave.IsOpened, isAuto, questSave.Lev);

                // Offline gain: the gap is capped at 43200 before dividing, so with a 30-unit
                // cycle and a gap of 100 the quest earns 3 whole cycles. A negative gap gives no
                // cycles.
                if (isAuto)
                {
                    double elapTime = nowSec - lastTime;

                    elapTime = Mathf.Min(43200, (float)elapTime);
                    double timeOneCycle = GetCurrTimeQuest(questPrm);
                    double cycleNum = elapTime / timeOneCycle;

                    int cycleNumInt;
                    // Guards the cast to int, which could otherwise overflow when the cycle is
                    // very short.
                    if (cycleNum > int.MaxValue)
                        cycleNumInt = int.MaxValue;
                    else
                        cycleNumInt = (int)cycleNum;

                    if (cycleNumInt > 0)
                    {
                        var rewards = GetCurrReward(questPrm, questSave.Lev);
                        rewards.Multiple(cycleNumInt);
                        totalRewards.Add(rewards);
                    }
                    // Every auto quest restarts a full cycle whether or not it earned a reward; a
                    // saved end time that is still in the future then overrides the end of that
                    // cycle.
                    _upgradeC.StartUpgradeWithRemainTime(i, timeOneCycle, false);

                    var datTime = questSave.Time;

                    if (datTime > nowSec)
                    {
                        _upgradeC.SetEndTimeForce(i, datTime);
                    }
                }
                else
                {
                    if (questSave.IsDoing)
                    {
                        _upgradeC.StartUpgrade(i, questSave.Time, false);
                    }
                }
            }
            else
            {
                questInfo = new QuestData(i, false);
            }

            _questDataList.Add(questInfo);
        }

        // The popup and the gold grant happen whenever any quest is auto, even if no whole cycle
        // was earned. The summed reward is multiplied by 600 and shifted down one unit before it
        // is shown and added.
        if (_indexNextAuto > 0)
        {
            totalRewards.Multiple(600);
            totalRewards.ShiftUnitDown(1);
            PopupManager.Instance.Show(POPUP.REPORT_GOLD, 0, totalRewards.GetStringNum(), null);
            BTLocalUser.Instance.AddToken(TOKEN.GOLD, totalRewards);
        }
        _topMenuQuest.ChangeAutoIndex(_indexNextAuto);

        _isInited = true;
    }

    /// <summary>
    /// Resets everything in memory to a fresh state: all quests closed at level 0, no auto quests,
    /// every timer cleared and the table redrawn. It reads and writes no saved data.
    /// </summary>
    public void Clear()
    {
        _questDataList.Clear();

        _indexNextAuto = 0;

        _topMenuQuest.ChangeAutoIndex(_indexNextAuto);

        int max = BTDataManager.Instance.GetQuestsNum();

        for (int i = 0; i < max; ++i)
        {
            QuestData questInfo = new QuestData(i, false);

            _questDataList.Add(questInfo);
        }

        _upgradeC.ForceClearAll();

        m_tableView.ReloadData();
    }

    public void ReloadData()
    {
        m_tableView.ReloadData();
    }

    /// <summary>
    /// Per-frame pass: redraws the table after a relic-effect notification, refreshes whether
    /// visible buttons are affordable, updates the auto-buy buttons and their cost labels, and
    /// escalates a held long press.
    /// </summary>
    void Update()
    {
        if (_isInited == false)
            return;

        if (m_tableView.gameObject.activeInHierarchy && CheckNotify_RelicEffect())
        {
            m_tableView.ReloadData();
        }

        // button
        if (m_tableView.gameObject.activeInHierarchy)
        {

            // Only rows in the visible range have cells; a row whose cell is null is skipped.
            UnityEngine.SocialPlatforms.Range range = m_tableView.visibleRowRange;
            for (int i = range.from; i < range.from + range.count; ++i)
            {
                var cell = m_tableView.GetCellAtRow(i);
                if (cell != null)
                {
                    var questInfo = _questDataList[i];
                    var prmQuest = BTDataManager.Instance.GetQuestInfo(i);

                    QuestElement item = cell as QuestElement;
                    if (questInfo._isOpened)
                    {
                        item.DisButtonUpgrade(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, GetCurrUpgradeCost(prmQuest, questInfo._level.GetValue())));
                    }
                    else
                    {
                        item.DisButtonOpen(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, GetCurrOpenCost(prmQuest)));
                    }
                }
            }

        }
        // Skipped once every quest is auto, since there is then no next quest to buy.
        if (_indexNextAuto < _questDataList.Count)
        {
            var info = _questDataList[_indexNextAuto];

            var prmQuest = BTDataManager.Instance.GetQuestInfo(_indexNextAuto);
            var costAuto = new BTDouble(prmQuest.AutoCostF, prmQuest.AutoCostJ);
            // Both buy buttons stay disabled until the next auto quest has been opened.
            if (info._isOpened == false)
            {
                _topMenuQuest.DisButton(false);
                _topMenuQuest.DisDiaButton(false);
            }
            else
            {

                if (BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, costAuto))
                {
                    _topMenuQuest.DisButton(true);
                }
                else
                {
                    _topMenuQuest.DisButton(false);
                }

                if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, prmQuest.AutoCostDia))
                {
                    _topMenuQuest.DisDiaButton(true);
                }
                else
                {
                    _topMenuQuest.DisDiaButton(false);
                }
            }

            // The cost labels are refreshed every frame, even while the buttons are disabled.
            _topMenuQuest.m_TCostAuto.text = costAuto.GetStringNum();
            _topMenuQuest.m_TCostAutoDia.text = string.Format( "{0}", prmQuest.AutoCostDia);
        }

        // The largest step is checked first. After 7 seconds with no limits the status becomes 3,
        // but if the 100 step is limited it falls back to 2.
        if (_isLongUpgradeStatus > 0)
        {
            _elapsForLong += Time.deltaTime;

            if (_elapsForLong > timeForBy1000 && _isLimitLong1000 == false)
                _isLongUpgradeStatus = 4;
            else if (_elapsForLong > timeForBy100 && _isLimitLong100 == false)
                _isLongUpgradeStatus = 3;
            else if (_elapsForLong > timeForBy10 && _isLimitLong10 == false)
                _isLongUpgradeStatus = 2;
        }
    }

    //동기화
    #region Sync

    void ClickOpenQuest(int index)       //token
    {
        // Opening costs gold after the relic discount, and nothing changes without enough gold.
        // Otherwise the cell animates, the quest is marked open, the gold is spent and the user
        // data is saved.
        var prmQuest = BTDataManager.Instance.GetQuestInfo(index);

        BTDouble costOpen = GetCurrOpenCost(prmQuest);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, costOpen))
            return; // 잔고부족

        {
            var cell = m_tableView.GetCellAtRow(index);
            if(cell != null)
            {
                var activity = cell as QuestElement;
                activity.DisplayOpen();
            }
        }

        _questDataList[index]._isOpened = true;
        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, costOpen);

        BTLocalUser.Instance.SaveMB();
    }

    void ClickStartQuest(int index)      //not token
    {
        // A manual start is free but needs an opened quest with no running timer; the timer then
        // gets one full cycle, keyed by the quest table's own index.
        if (!_questDataList[index]._isOpened)
            return; // 안열린 상태


        if (_upgradeC.IsUpgrading(index))
            return;





        {
            var cell = m_tableView.GetCellAtRow(index);
            if (cell != null)
            {
                var activity = cell as QuestElement;
                activity.DisplayStart();
            }
        }


        var prmQuest = BTDataManager.Instance.GetQuestInfo(index);
        int time = GetCurrTimeQuest(prmQuest);
        _upgradeC.StartUpgradeWithRemainTime(prmQuest.Index, time, false); // 시스템 미리 동작
    }

    void ClickUpgradeQuestLong(int index)
    {
        // The first long-press event moves from idle to single steps; later events use whatever
        // step Update has reached by then.
        if (_isLongUpgradeStatus == 0)
            _isLongUpgradeStatus = 1;

        if (_isLongUpgradeStatus == 1)
            UpgradeBy(index, 1);
        else if (_isLongUpgradeStatus == 2)
            UpgradeBy(index, 10);
        else if (_isLongUpgradeStatus == 3)
            UpgradeBy(index, 100);
        else if (_isLongUpgradeStatus == 4)
            UpgradeBy(index, 1000);
        else
            UpgradeBy(index, 1);
    }

    void ClickEndLong(int row)
    {
        // A status of 0 at release means no long-press event fired, so the release counts as one
        // tap upgrade. Every release then resets the whole long-press state.
        if (_isLongUpgradeStatus == 0)
            UpgradeBy(row, 1);

        _isLongUpgradeStatus = 0;
         _elapsForLong = 0;
         _isLimitLong1000 = false;
         _isLimitLong100 = false;
         _isLimitLong10 = false;
    }

    void UpgradeBy(int index, int add)
    {
        QuestData questInfo = _questDataList[index];
        // Kept so the code below can tell whether this upgrade crossed the buff threshold.
        int prevLevel = questInfo._level.GetValue();
            
        bool bResult = UpgradeQuest(index, add);

        // When a multi-step upgrade fails, the step drops one notch, and the failed notch and all
        // larger ones are limited for the rest of the press. A failed single step changes nothing.
        if (bResult == false)
        {
            // 레벨업 실패. 그냥 넘음.
            if(_isLongUpgradeStatus == 2)       //fail by10 or 
            {
                _isLongUpgradeStatus = 1;
                _isLimitLong10 = true;
                _isLimitLong100 = true;
                _isLimitLong1000 = true;
            }
            else if(_isLongUpgradeStatus == 3)
            {
                _isLongUpgradeStatus = 2;
                _isLimitLong100 = true;
                _isLimitLong1000 = true;
            }
            else if(_isLongUpgradeStatus == 4)
            {
                _isLongUpgradeStatus = 3;
                _isLimitLong1000 = true;
            }
            else if (_isLongUpgradeStatus > 4)
            {
                _isLongUpgradeStatus = 3;
                _isLimitLong1000 = true;
            }
        }

        // Only a visible cell is redrawn, and it is told whether the upgrade succeeded.
        var cell = m_tableView.GetCellAtRow(index);
        if (cell != null)
        {
            var questInfo1 = _questDataList[index];
            var prmQuest = BTDataManager.Instance.GetQuestInfo(index);

            QuestElement item = cell as QuestElement;
            BTDouble upgradeCost = GetCurrUpgradeCost(prmQuest, questInfo1._level.GetValue());
            BTDouble rewardsPlus = GetCurrRewardPlus(prmQuest);
            BTDouble rewards = GetCurrReward(prmQuest, questInfo1._level.GetValue());

            int levelBuff = BTLocalUser.Instance.GetLevel_QuestBuff();
            bool isLevelBuff = false;
            // Quests above the user's quest-buff level never show the buff flag. For the others
            // the flag turns on once the displayed level reaches BuffLevActive.
            if (index > levelBuff)
            {
                //버프가 없는 케이스
                item.DisplayUpgrade(questInfo1.GetLevelDisplay(), upgradeCost, rewardsPlus, rewards, isLevelBuff, bResult);
            }
            else
            {
                //버프가 있는 케이스
                isLevelBuff = (questInfo1._level.GetValue() + 1) >= prmQuest.BuffLevActive;
                item.DisplayUpgrade(questInfo1.GetLevelDisplay(), upgradeCost, rewardsPlus, rewards, isLevelBuff, bResult);

                // When this upgrade crossed the threshold, for example from displayed level 9 to
                // 19 with BuffLevActive 10, relic effects are recalculated and every visible cell
                // is redrawn, since costs and rewards depend on those effects.
                if ((prevLevel + 1) < prmQuest.BuffLevActive && 
                    (questInfo1._level.GetValue() + 1) >= prmQuest.BuffLevActive)
                {
                    //버프가 일어난 시점.
                    BTGameController.Instance.m_relicC.CalcAllEffects();

                    RefreshCellVisiable();
                }
            }
        }
    }

    /// <summary>
    /// Redraws every visible cell from current values without the success flag. Opened quests get
    /// their upgrade figures and buff flag, and closed quests get their open cost.
    /// </summary>
    public void RefreshCellVisiable()
    {
        UnityEngine.SocialPlatforms.Range range = m_tableView.visibleRowRange;
        for (int i = range.from; i < range.from + range.count; ++i)
        {
            var cell = m_tableView.GetCellAtRow(i);
            if (cell != null)
            {
                var questInfo = _questDataList[i];
                var prmQuest = BTDataManager.Instance.GetQuestInfo(i);

                QuestElement item = cell as QuestElement;
                if (questInfo._isOpened)
                {
                    BTDouble upgradeCost = GetCurrUpgradeCost(prmQuest, questInfo._level.GetValue());
                    BTDouble rewardsPlus = GetCurrRewardPlus(prmQuest);
                    BTDouble rewards = GetCurrReward(prmQuest, questInfo._level.GetValue());

                    int levelBuff = BTLocalUser.Instance.GetLevel_QuestBuff();
                    bool isLevelBuff = false;
                    if (questInfo._index <= levelBuff)
                    {
                        isLevelBuff = (questInfo._level.GetValue() + 1) >= prmQuest.BuffLevActive;
                    }

                    item.DisplayUpgrade(questInfo.GetLevelDisplay(), upgradeCost, rewardsPlus, rewards, isLevelBuff, false);
                }
                else
                {
                    BTDouble costOpen = GetCurrOpenCost(prmQuest);
                    item.UpdateOpen(costOpen);
                }
            }
        }
    }

    /// <summary>
    /// Returns false for a closed quest or when gold cannot cover the whole batch. On true the gold
    /// has been spent and the level raised by add.
    /// </summary>
    bool UpgradeQuest(int index, int add)   //token
    {
        if (!_questDataList[index]._isOpened)
            return false;

        QuestData questInfo = _questDataList[index];
        var prmQuest = BTDataManager.Instance.GetQuestInfo(index);

        BTDouble total = new BTDouble(0);
        // Each pass prices the step at the level it upgrades from, so n steps cost the same as
        // n single upgrades.
        for (int i = 0; i < add; ++i)
        {
            BTDouble upgradeCost = GetCurrUpgradeCost(prmQuest, questInfo._level.GetValue() + i);

            total.Add(upgradeCost);
        }

        // All or nothing: if gold cannot cover the sum, no level is gained. For example, with no
        // relic discount, a base cost B and level 4, ten steps cost B times 5 through 14, which is
        // 95B.
        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, total))
            return false; // 잔고부족

        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, total);
        questInfo.LevelUp(add);

        return true;
    }

    public void ClickAutoStartQuest()    //token
    {
        // Does nothing when every quest is already auto or the next one is still closed.
        if (_questDataList.Count <= _indexNextAuto)
            return;

        if (!_questDataList[_indexNextAuto]._isOpened)
            return;

        // Fetched before AutoStartQuest advances the index, so the cost spent below belongs to the
        // quest that was just made auto.
        var prmQuest = BTDataManager.Instance.GetQuestInfo(_indexNextAuto);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, new BTDouble(prmQuest.AutoCostF, prmQuest.AutoCostJ)))
            return; // 잔고부족

        AutoStartQuest();

        BTLocalUser.Instance.SpendToken(TOKEN.GOLD, new BTDouble(prmQuest.AutoCostF, prmQuest.AutoCostJ));

        BTLocalUser.Instance.SaveMB();
    }

    public void ClickAutoDiaStartQuest()    //token
    {
        if (_questDataList.Count <= _indexNextAuto)
            return;

        if (!_questDataList[_indexNextAuto]._isOpened)
            return;

        var prmQuest = BTDataManager.Instance.GetQuestInfo(_indexNextAuto);

        if (!BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, new BTDouble(prmQuest.AutoCostDia)))
            return; // 잔고부족

        AutoStartQuest();

        BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(prmQuest.AutoCostDia));

        BTLocalUser.Instance.SaveMB();

        // Diamond spending is reported to Unity Analytics with the amount and the place it was
        // used.
        string name_event = "UseDia";
        Dictionary<string, object> kv = new Dictionary<string, object>();
        kv.Add("num_dia", prmQuest.AutoCostDia);
        kv.Add("timing", "auto_quest");
        Analytics.CustomEvent(name_event, kv);
    }

    #endregion //Sync

    public int GetQuestNum() { return _questDataList.Count; }

    public QuestData GetQuestData(int index) { QuestData info = _questDataList[index]; return info; }

    public void GetDoingInfo(int index, out bool isDoing, out double endTime)
    {
        // When no timer exists, the reported end time is the current time.
        isDoing = _upgradeC.IsExist(index);
        if (isDoing)
            endTime = _upgradeC.GetEndTime(index);
        else
            endTime = Formula.GetUnixTimeStampUTC();
    }

    public int GetAutoQuestNextIndex() { return _indexNextAuto; }

    public BTDouble GetLastRewardsPer1Sec()
    {
        // Only the opened prefix is scanned: the first closed quest stops the search, even if
        // later quests are open. If quest 0 is closed, the fixed value 10 is returned.
        int indexReward = -1;
        for (int i = 0; i < _questDataList.Count; ++i)
        {
            var questData = _questDataList[i];

            if (!questData._isOpened)
                break;

            indexReward = i;
        }

        if (indexReward == -1)
            return new BTDouble(10); // default value.

        var questDataFin = _questDataList[indexReward];

        var questPrmFin = BTDataManager.Instance.GetQuestInfo(indexReward);
        var rewards = GetCurrReward(questPrmFin, questDataFin._level.GetValue());
        var cycleTime = GetCurrTimeQuest(questPrmFin);

        return CalcBTNum_Divide_Int_Appropriately(rewards, cycleTime);
    }

    /// <summary>
    /// Callers check the cost and the opened state first. This flags the quest as auto, starts its
    /// first cycle and advances the index, so quests go auto one at a time and in order.
    /// </summary>
    void AutoStartQuest()
    {
        int index = _indexNextAuto;
        var questinfo = _questDataList[index];
        questinfo._isAuto = true;                   //token

        {
            var cell = m_tableView.GetCellAtRow(index);
            if (cell != null)
            {
                var activity = cell as QuestElement;
                activity.DisplayStart();
            }
        }

        var prmQuest = BTDataManager.Instance.GetQuestInfo(index);
        int time = GetCurrTimeQuest(prmQuest);
        _upgradeC.StartUpgradeWithRemainTime(prmQuest.Index, time, false);

        _indexNextAuto++;
        _topMenuQuest.ChangeAutoIndex(_indexNextAuto);
    }

    public BTDouble GetCurrUpgradeCost(BT_DB.QuestParam prmQuest, int level)
    {
        // Cost grows linearly: the base times level plus one, then the relic discount, and a
        // result at or below zero becomes 1. For example, level 0 costs the base and level 4 costs
        // five times it.
        BTDouble cost = new BTDouble(prmQuest.CostUpgradeF, prmQuest.CostUpgradeJ);
        cost.Multiple(level + 1);
        int val = m_gc.m_relicC.GetQuestUpgradeCostDecreaseEffect();
        cost.DecreaseEffect(val);

        {
            if(cost.IsLessEqual(new BTDouble(0)))
            {
                return new BTDouble(1);
            }
        }

        return cost;
    }

    BTDouble GetCurrOpenCost(BT_DB.QuestParam prmQuest)
    {
        var cost = new BTDouble(prmQuest.OpenF, prmQuest.OpenJ);

        // Unlike the upgrade cost, no floor is applied after this discount.
        int decreaseCostEffect = m_gc.m_relicC.GetQuestOpenDecreaseEffect();

        cost.DecreaseEffect(decreaseCostEffect);

        return cost;
    }

    BTDouble GetCurrRewardPlus(BT_DB.QuestParam prmQuest)
    {
        // The reward gained per level, raised by the same relic gold effect as the base reward.
        var reward = new BTDouble(prmQuest.RewardLevupF, prmQuest.RewardLevupJ);

        int val = m_gc.m_relicC.GetQuestGoldIncreaseEffect();

        reward.IncreaseEffect(val);

        return reward;
    }

    BTDouble GetCurrReward(BT_DB.QuestParam prmQuest, int level)
    {
        var rewardPlus = GetCurrRewardPlus(prmQuest);

        var reward = new BTDouble(prmQuest.RewardF, prmQuest.RewardJ);

        int val  = m_gc.m_relicC.GetQuestGoldIncreaseEffect();

        reward.IncreaseEffect(val);

        // The reward is the boosted base plus the boosted per-level gain times the level. Level 0
        // pays the base alone, and level 3 adds three gains.
        var temp = new BTDouble(rewardPlus);
        temp.Multiple(level);
        reward.Add(temp);

        return reward;
    }

    int GetCurrTimeQuest(BT_DB.QuestParam prmQuest)
    {
        // Cycle length after the relic time effect, as an int. Timers, progress bars and the
        // offline calculation all use this value.
        int val = m_gc.m_relicC.GetQuestTimeDecreaseEffect();

        int time = Formula.DecreaseEffect(prmQuest.Time, val);

        return time;
    }

    /// <summary>
    /// Only records a notification; the table is reloaded on the next Update while the view is
    /// active. The kind value is ignored by the check.
    /// </summary>
    public void Notify_RelicEffects()
    {
        _notifier.Notify(0);
    }
    bool CheckNotify_RelicEffect()
    {
        int notiKind;
        bool notified = _notifier.Check(out notiKind);
        return notified;
    }

    public void CompleteQuest(int index)
    {
        // Pays one cycle's reward at the current level. Only manual quests get the completion
        // display, while quests whose index is below the auto index immediately start their next
        // cycle.
        var questData = _questDataList[index];

        var prmQuest = BTDataManager.Instance.GetQuestInfo(index);

        BTDouble calcReward = GetCurrReward(prmQuest, questData._level.GetValue());

        BTLocalUser.Instance.AddToken(TOKEN.GOLD, calcReward);

        if(!questData._isAuto)
        {
            var cellv = m_tableView.GetCellAtRow(index);
            if (cellv != null)
            {
                var activity = cellv as QuestElement;
                int cycleTime = GetCurrTimeQuest(prmQuest);
                activity.DisplayCompleteQuest(cycleTime);
            }
        }

        bool isAutoRoutine = index < _indexNextAuto;
        if(isAutoRoutine)
        {
            var prmQuestAfter = BTDataManager.Instance.GetQuestInfo(index);
            double cycleTimeAfter = GetCurrTimeQuest(prmQuestAfter);
            _upgradeC.StartUpgradeWithRemainTime(index, cycleTimeAfter, false);
        }
    }


    public void UpdateQuest(int index)
    {
        var cell = m_tableView.GetCellAtRow(index);
        if (cell != null)
        {
            var activity = cell as QuestElement;
            double remainTime = _upgradeC.GetRemainTime(index);

            var prmQuest = BTDataManager.Instance.GetQuestInfo(index);
            int cycleTime = GetCurrTimeQuest(prmQuest);

            // Progress is elapsed time over the cycle, clamped to the cycle. A 60-unit cycle with
            // 15 remaining gives 45/60 = 0.75.
            double elapTime = Mathf.Clamp((float)(cycleTime - remainTime), 0.0f, (float)cycleTime);

            float ratio = (float)(elapTime / (float)cycleTime);

            activity.UpdateTime(ratio, (int)remainTime);
        }
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _questDataList.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Row height scales with screen width; a width of 1080 gives about 177.
        return (float)Screen.width / 6.1f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var questInfo = _questDataList[row];
        var prmQuest = BTDataManager.Instance.GetQuestInfo(row);

        // Cells are reused between rows, so every field and listener is set again here.
        QuestElement cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as QuestElement;

        if (cell == null)
            cell = GameObject.Instantiate(m_cellPrefab) as QuestElement;

        cell.textName.text = BTDataManager.Instance.GetLocalizedString(string.Format("q{0}", questInfo._index));

        BTDouble costOpen = GetCurrOpenCost(prmQuest);
        BTDouble upgradeCost = GetCurrUpgradeCost(prmQuest, questInfo._level.GetValue());
        BTDouble rewardsPlus = GetCurrRewardPlus(prmQuest);
        BTDouble rewards = GetCurrReward(prmQuest, questInfo._level.GetValue());


        float progress = 0.0f;
        int remainTime = GetCurrTimeQuest(prmQuest);
        bool isDoing = false;
        if (_upgradeC.IsUpgrading(row))
        {
            double remainTimeD = _upgradeC.GetRemainTime(row);

            int cycleTime = GetCurrTimeQuest(prmQuest);

            double elapTime = Mathf.Clamp((float)(cycleTime - remainTimeD), 0.0f, (float)cycleTime);

            progress = (float)(elapTime / (float)cycleTime);

            remainTime = (int)remainTimeD;
            isDoing = true;
        }

        cell.Reset(questInfo, costOpen, upgradeCost, rewardsPlus, rewards, isDoing, progress, remainTime);

        // A per-row copy for the click handlers. Listeners are removed first because a reused cell
        // would otherwise keep handlers bound to its previous row.
        int _i = row; // 캡쳐용.
        cell.btnOpen.onClick.RemoveAllListeners();
        cell.btnOpen.onClick.AddListener(() =>
        {
            // Row 0 also hides its tutorial arrow and shows the first-press tutorial if that
            // tutorial is not done yet.
            if(_i == 0)
            {
                UnactiveArrowOpen();

                bool isTutorial = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN);
                if (!isTutorial)
                {
                    BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN, 0.01f);
                }
            }
            ClickOpenQuest(_i);
        });
        cell.btnStart.onClick.RemoveAllListeners();
        cell.btnStart.onClick.AddListener(() =>
        {
            if(_i == 0)
            {
                UnactiveArrowStart();

                bool isTutorial = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_START);
                if (!isTutorial)
                {
                    BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_QUEST_START, 0.1f);
                }
            }
            ClickStartQuest(_i);
        });
        cell._btnQuestUp.onLongPress.RemoveAllListeners();
        // Long press repeats upgrade events, and release goes to ClickEndLong, which also handles
        // a plain tap.
        cell._btnQuestUp.onLongPress.AddListener(() =>
        {
            ClickUpgradeQuestLong(_i);
        });
        cell._btnQuestUp.onLongFinish.RemoveAllListeners();
        cell._btnQuestUp.onLongFinish.AddListener(() =>
        {
            ClickEndLong(_i);
        });

        return cell;
    }

    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
        Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));

        // Only rows that become visible are notified; the cast assumes a cell exists for a row
        // reported as visible.
        if(isVisible)
        {
            QuestElement cell = (QuestElement)m_tableView.GetCellAtRow(row);
            cell.NotifyBecameVisible();
        }
    }

    /// <summary>
    /// The arrow helpers act only on row 0 and do nothing while that cell is not built.
    /// </summary>
    public void ActiveQuestArrowOpen_Conditionally()
    {
        QuestElement cell = (QuestElement)m_tableView.GetCellAtRow(0);
        if(cell != null)
        {
            cell.ActiveArrowOpen();
        }
    }
    public void ActiveQuestArrowStart_Conditionally()
    {
        QuestElement cell = (QuestElement)m_tableView.GetCellAtRow(0);
        if (cell != null)
        {
            cell.ActiveArrowStart();
        }
    }
    void UnactiveArrowOpen()
    {
        QuestElement cell = (QuestElement)m_tableView.GetCellAtRow(0);
        if (cell != null)
        {
            cell.UnactiveArrowOpen();
        }
    }
    void UnactiveArrowStart()
    {
        QuestElement cell = (QuestElement)m_tableView.GetCellAtRow(0);
        if (cell != null)
        {
            cell.UnactiveArrowStart();
        }
    }

    /// <summary>
    /// Scales a per-cycle amount to a per-second figure: it multiplies by 1000000 divided by sec,
    /// truncated and at least 1, then shifts down two units. A sec of 30 gives 33333, and a sec of
    /// 0 is treated as 1.
    /// </summary>
    BTDouble CalcBTNum_Divide_Int_Appropriately(BTDouble num, int sec)
    {
        var retVal = new BTDouble(num);

        if (sec < 1)
            sec = 1;

        int correction = (1000000 / sec);
        if (correction < 1)
            correction = 1;

        retVal.Multiple(correction);
        retVal.ShiftUnitDown(2);

        return retVal;
    }
}

/// <summary>
/// Runtime state of one quest row. The level is held in a BTSafeInt, starts at 0 and is shown to
/// the user as level plus one.
/// </summary>
public class QuestData
{
    //init
    public int _index;
    public bool _isOpened;
    public bool _isAuto;

    public BTSafeInt _level;

    public QuestData(int index, bool isOpen = false, bool isAuto = false, int lev = 0)
    {
        _index = index;
        _isOpened = isOpen;
        _isAuto = isAuto;
        _level = new BTSafeInt(lev);
    }

    /// <summary>
    /// Adds add levels at once; UpgradeQuest calls this only after the whole batch cost has been
    /// paid.
    /// </summary>
    public void LevelUp(int add)
    {
        _level += add;
    }

    public int GetLevelDisplay() { return _level.GetValue() + 1; }
}
