/*
 * Keeps the player's minions and the minion shop, and serves as the shared data source for three
 * Tacticsoft table views: deck, shop and inventory. Minions live in the inherited `_items`
 * dictionary, keyed by local id, and each one is either on the deck or in the inventory. Init must
 * run first: it wires the views and calls Reset, which rebuilds the items and the shop from
 * BTLocalUser's saved data and credits the minion ticket for time spent offline. Buying, moving
 * and levelling change `_items`, reload the lists and views, and notify BTLocalUser of deck and
 * inventory size changes. Deck minions enter the game controller's servant pool and get a
 * randomized "RecallMinion" timer, which spawns them while the game is preparing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

using BiriinoTowerData;

using Tacticsoft;

public class BTDeckController : BTItemController, ITableViewDataSource
{
    #region - declare -
    /// <summary>
    /// Serves three purposes: the number of normal shop items the shop is topped up to, the number
    /// of inventory slots per table row, and part of the row-height divisor.
    /// </summary>
    const int NUM_PARTS = 5;

    /// <summary>
    /// Seconds a long press must be held before each repeat upgrades by 10 levels instead of 1.
    /// </summary>
    const float timeForBy10 = 3f;
    /// <summary>
    /// Seconds of holding before each repeat upgrades by 100 levels; this is checked before the
    /// 10-level threshold, so it wins once both have passed.
    /// </summary>
    const float timeForBy100 = 3f+3f;

    /// <summary>
    /// Set by Init; until then Update does nothing, because the table views and m_gc are not wired
    /// yet.
    /// </summary>
    bool _isInited = false;

    BTGameController m_gc = null;

    public CellMinion m_cellPrefab = null;
    public CellMinionInven m_cellInvenPrefab = null;

    public TableView m_mainTableV = null;
    public TableView m_shopTableV = null;
    public TableView m_invenTableV = null;

    public AudioClip m_sound_click = null;


    /// <summary>
    /// Long-press state. 0 means idle, 1 means step 1, 2 means step 10 and 3 means step 100.
    /// ClickUpgradeLong sets it to 1, Update raises it by hold time, and UpgradeBy lowers it when
    /// an upgrade fails.
    /// </summary>
    int _isLongUpgradeStatus = 0;
    /// <summary>
    /// Seconds the current long press has been held, accumulated in Update while the state is above
    /// 0 and reset in ClickEndLong.
    /// </summary>
    float _elapsForLong = 0f;
    /// <summary>
    /// Set when a 100-step upgrade fails, so Update stops raising the state back to 3 for the rest
    /// of this press.
    /// </summary>
    bool _isLimitLong100 = false;
    /// <summary>
    /// Set when a 10-step upgrade fails, which blocks Update from raising the state to 2 again
    /// until the press ends.
    /// </summary>
    bool _isLimitLong10 = false;
    #endregion

    #region - implement -
    /// <summary>
    /// Rebuilds the inventory only when its view is active in the hierarchy, so hidden inventories
    /// are not reloaded on every sub-token change.
    /// </summary>
    public void NotifyChangeSubToken(int subTokenNum)
    {
        if (m_invenTableV.gameObject.activeInHierarchy)
        {
            this.ReloadInvenList();
            this.ReloadInvenTableV();
        }
    }

    /// <summary>
    /// Order matters here. `_ticketToken` must be set before Reset, which reads it. The data
    /// sources are assigned only after Reset has filled the items and the shop list, so the views
    /// read loaded data.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _isInited = true;
        m_gc = BTGameController.Instance;

        _ticketToken = TOKEN.MINION_TICKET;

        Reset();

        m_mainTableV.dataSource = this;
        m_shopTableV.dataSource = this;
        m_invenTableV.dataSource = this;

        this._isLongUpgradeStatus = 0;
        this._elapsForLong = 0f;
        this._isLimitLong100 = false;
        this._isLimitLong10 = false;

        // Registers this GameObject with BTLocalUser under the inventory sub-token.
        BTLocalUser.Instance.RegistDisplayLevel(SUB_TOKEN.INVEN_MINION, gameObject);
    }

    /// <summary>
    /// Discards all in-memory minions and shop entries and reloads them from BTLocalUser. Each
    /// saved minion is copied into a new BTMinionData, so later edits do not touch the loaded list.
    /// A repeated id keeps the last copy.
    /// </summary>
    public void Reset()
    {
        _shopItemIndexList.Clear();
        _items.Clear();

        List<BTMinionData> loadedMinions = BTLocalUser.Instance.GetLoadedMinionData();
        foreach (BTMinionData data in loadedMinions)
        {
            _items[data.GetId()] = new BTMinionData(data);
        }

        List<BTShopItem> loadedShop = BTLocalUser.Instance.GetLoadedShopMinionData();
        foreach (BTShopItem data in loadedShop)
        {
            _shopItemIndexList.Add(data);
        }

        // Ticket refill runs only while the ticket token is not full.
        if (BTLocalUser.Instance.IsFullToken(this._ticketToken) == false)
        {
            double prev = BTLocalUser.Instance.GetLoadedTicketEndTime(this._ticketToken);
            double cur = Formula.GetUnixTimeStampUTC();

            // Offline ticket refill: the ticket due at the saved end time plus one for each whole
            // hour since. Example: 2.5 hours elapsed gives cnt = 3 and remainTime = 1800 seconds
            // before the next one.
            double interval = cur - prev;
            // A negative interval means the saved end time is still ahead, so the countdown simply
            // resumes toward that same end time.
            if (interval < 0)
            {
                this._upgradeC.StartUpgrade((int)this._ticketToken, prev, isLog: false);
            }
            else
            {
                const int TIME = 3600;
                int cnt = 1;
                double remainTime = 0;
                while (1 == 1)
                {
                    int temp = TIME;

                    interval -= temp;

                    if (interval >= 0)
                    {
                        cnt += 1;
                    }
                    else
                    {
                        remainTime = -interval;
                        break;
                    }
                }

                int prevValue = BTLocalUser.Instance.GetToken(TOKEN.MINION_TICKET).GetInt1000ForSecure();
                int curValue = prevValue + cnt;

                // The ticket is capped at 1. Only when the refilled value is still below 1 does a
                // countdown restart, using the time left until the next hourly ticket.
                if (curValue >= 1)
                {
                    curValue = 1;
                }
                else
                {
                    this._upgradeC.StartUpgradeWithRemainTime((int)this._ticketToken, remainTime, isLog: false);
                }

                // The stored token is overwritten with the clamped value rather than added to.
                BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble(curValue));
            }

        }

        ReloadItems();
    }

    /// <summary>
    /// Resets the level of every deck minion; inventory minions are untouched. Only the deck view
    /// is reloaded afterward.
    /// </summary>
    public void Clear()
    {
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            if (pair.Value._isOnDeck == false)
                continue;

            BTMinionData data = pair.Value as BTMinionData;

            data.ClearLevel();
        }

        ReloadMainTableV();
    }

    /// <summary>
    /// Each frame, it lets only the visible cells of the active list refresh their interactive
    /// state, with the deck view taking precedence over the shop view. It then advances the
    /// long-press timer.
    /// </summary>
    void Update()
    {
        if (_isInited == false)
            return;

        if (m_mainTableV.gameObject.activeInHierarchy)
        {
            // The visible range can include rows whose cells are not materialized yet;
            // GetCellAtRow returning null for them is skipped.
            Range visR = m_mainTableV.visibleRowRange;
            for (int i = visR.from; i < (visR.from + visR.count); i++)
            {
                TableViewCell curCell = m_mainTableV.GetCellAtRow(i);
                if (curCell == null)
                    continue;

                CellMinion cellM = curCell as CellMinion;
                cellM.InteractiveUpgrade();
            }
        }
        else if (m_shopTableV.gameObject.activeInHierarchy)
        {
            Range visR = m_shopTableV.visibleRowRange;
            for (int i = visR.from; i < (visR.from + visR.count); i++)
            {
                TableViewCell curCell = m_shopTableV.GetCellAtRow(i);
                if (curCell == null)
                    continue;

                CellMinion cellM = curCell as CellMinion;
                cellM.InteractiveBuy();
            }
        }

        // Escalation example: after 3.5 s held, the state becomes 2; after 6.2 s, it becomes 3. A
        // limit flag set by a failed upgrade leaves the state where UpgradeBy put it.
        if (_isLongUpgradeStatus > 0)
        {
            _elapsForLong += Time.deltaTime;
        
            if (_elapsForLong > timeForBy100 && _isLimitLong100 == false)
            {
                _isLongUpgradeStatus = 3;
            }
            else if (_elapsForLong > timeForBy10 && _isLimitLong10 == false)
            {
                _isLongUpgradeStatus = 2;
            }
        }
        

    }

    /// <summary>
    /// Schedules a staggered recall of every deck minion in random order.
    /// </summary>
    public void StartRecallMinions()
    {
        List<uint> keyList = new List<uint>(_items.Keys);

        List<uint> shuffledList = new List<uint>();

        BTExclusiveRandom exR = new BTExclusiveRandom();
        // One index per key is drawn from exR with range 0 to the key count, so the new list has
        // the same length as the key list.
        exR.SetRange(0, keyList.Count);

        //shuffle them all
        for (int i=0; i<keyList.Count; ++i)
        {
            int exIdx = exR.GetExclusive();

            shuffledList.Add(keyList[exIdx]);
        }

        //reserve recalls for MINIONS from shuffled list
        int preInterval = 0;
        // Inventory minions are skipped and do not advance the stagger.
        for (int i = 0; i < shuffledList.Count; ++i)
        {
            uint curKey = shuffledList[i];
            BTItem curItem = _items[curKey];
            if (curItem._isOnDeck == false)
                continue;

            //clear pool
            m_gc.AddServantToPool(curItem._index);

            //reserve
            ReserveRecallMinion(curKey, preInterval +2);

            // Random.Range with integers excludes the upper bound, so each following deck minion
            // is pushed 1 or 2 seconds later. Base intervals run 2, then for example 3 or 4, and
            // so on.
            preInterval += UnityEngine.Random.Range(1, 3);
        }
    }

    /// <summary>
    /// Only acts while the game controller reports the preparing state. Any existing "RecallMinion"
    /// timer for this id is stopped before the deck and dungeon checks, so an early return there
    /// leaves no timer running.
    /// </summary>
    public void ReserveRecallMinion(uint minionId, int interval = 18)
    {
        if (m_gc.IsPreparing() == false)
        {
            return;
        }

        if (_items.ContainsKey(minionId) == true)
        {
            m_gc.Stop_Timer(gameObject, "RecallMinion", minionId);

            BTMinionData minionD = _items[minionId] as BTMinionData;
            if (minionD._isOnDeck == false)
                return;

            //exclude through special rule
            TYPE_INGAME prevMode = BTGameController.Instance.GetTypeIngame();
            // In dungeon mode, minions of the dungeon's banned species are never scheduled, and
            // neither are those whose IsLikeTower field is nonzero.
            if (prevMode == TYPE_INGAME.DUNGEON)
            {
                int dIdx = BTGameController.Instance.GetDungeonIndex();
                Defs.SPECIES ban = Defs.GetDungeonBan(dIdx);
                
                BT_DB.MinionParam mParam = BTDataManager.Instance.GetMinionInfo(minionD._index);
                if ((int)ban == mParam.Species)
                    return;

                if (mParam.IsLikeTower != 0)
                    return;
            }

            // Both bounds are ints, so the integer overload is used and the result is a whole
            // number in [interval-2, interval+1]. The default 18 gives 16 to 19 seconds. An
            // interval of 2 gives 0 to 3, and Clamp lifts 0 to 0.1.
            float recTime = UnityEngine.Random.Range(interval-2, interval+2);
            recTime = Mathf.Clamp(recTime, 0.1f, recTime);
            
            // The timer carries the minion id as user data and is named after RecallMinion.
            m_gc.Start_Timer(gameObject, "RecallMinion", recTime, isLoop: false, userData: minionId);
        }

    }

    /// <summary>
    /// The preparing state and deck membership are checked again when the timer fires, because the
    /// minion may have been moved to the inventory, or the phase may have ended, since it was
    /// scheduled.
    /// </summary>
    public void RecallMinion(uint minionId)
    {
        if (m_gc.IsPreparing() == false)
        {
            return;
        }

        if (_items.ContainsKey(minionId) == true)
        {
            BTMinionData minionD = _items[minionId] as BTMinionData;
            if (minionD._isOnDeck == false)
                return;

            m_gc.SpawnMinion(Defs.BTALLY_TYPE.ALLIANCE, minionD, isSummon : false);
        }

    }

    /// <summary>
    /// Raises a minion's reinforce by add, paid in medals, and returns false without spending if
    /// any check fails. The checks are: not enough medals for the cost from the current value to
    /// current+add, a total above 3000, or a total above the rank's maximum.
    /// </summary>
    public bool InforceMinionDeck(uint minionId, int add)
    {
        if (_items.ContainsKey(minionId) == true)
        {
            BTMinionData minion = _items[minionId] as BTMinionData;

            int curV = minion._reinforce.GetValue();
            BTDouble cost = BTDataManager.Instance.GetCostReinforce_from_to(curV, curV + add);
            if (BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL, cost) == false)
            {
                return false;
            }

            if (minion._reinforce.GetValue() + add > 3000)
            {
                return false;
            }

            int leftMaxRank = Defs.GetMaxReinforceRank(minion._rank);
            if (minion._reinforce.GetValue() + add > leftMaxRank)
            {
                return false;
            }

            // The minion is changed before the medals are spent; both happen only after every
            // check has passed.
            minion.ReinforceUp(add);

            BTLocalUser.Instance.SpendToken(TOKEN.MEDAL, cost);


            //archievement
            int accReinforce = BTLocalUser.Instance.GetArchievement_totalReinforce();
            accReinforce += add;

            BTLocalUser.Instance.SetArchievement_totalReinforce(accReinforce);
            BTPlayGameManager.Instance.SendArch_Reinforce(accReinforce);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Averages reinforce over deck minions only, using integer division. For example, 7 and 8 give
    /// 15 / 2 = 7. An empty deck returns 0 instead of dividing by zero.
    /// </summary>
    public int GetAverageMinionReinforce()
    {
        int total = 0;
        int count = 0;

        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            if (pair.Value._isOnDeck == false)
                continue;

            BTMinionData minion = pair.Value as BTMinionData;
            total += minion._reinforce.GetValue();

            count += 1;
        }

        if (count <= 0)
        {
            return 0;
        }

        return ((int)(total / count));
    }

    /// <summary>
    /// Scans every minion, on deck or in inventory, for the highest reinforce; 0 is returned when
    /// there are none.
    /// </summary>
    public int GetMinionMaxReinforce()
    {
        int maxR = 0;
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            BTMinionData minion = pair.Value as BTMinionData;
            if (maxR < minion._reinforce.GetValue())
            {
                maxR = minion._reinforce.GetValue();
            }
        }

        return maxR;
    }

    /// <summary>
    /// Returns the highest level across all minions, both deck and inventory, starting from 0.
    /// </summary>
    public int GetMinionMaxLev()
    {
        int maxL = 0;
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            BTMinionData minion = pair.Value as BTMinionData;
            if (maxL < minion._level)
            {
                maxL = minion._level;
            }
        }

        return maxL;
    }

    /// <summary>
    /// Sums the positive IndexSpeed values of every owned minion, including inventory ones; zero
    /// and negative values add nothing.
    /// </summary>
    public int GetBuffRebirthStageSkip()
    {
        int skip = 0;
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            BT_DB.MinionParam pMinion = BTDataManager.Instance.GetMinionInfo(pair.Value._index);
            
            if (pMinion.IndexSpeed > 0)
            {
                skip += pMinion.IndexSpeed;
            }
        }

        return skip;
    }

    /// <summary>
    /// True as soon as any owned minion, on deck or not, has index 47.
    /// </summary>
    public bool HasMinionWithSpecailBGM()
    {
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            if (pair.Value._index == 47)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Refunds medals equal to the cost of reinforcing from 0 to the current value, plus the rank's
    /// base minion cost, then removes the item.
    /// </summary>
    public override void SellItem(uint itemId)
    {
        BTItem btItem = GetData(itemId);
        BTMinionData minionData = btItem as BTMinionData;

        BTDouble reinforceCost = BTDataManager.Instance.GetCostReinforce_from_to(0, minionData._reinforce.GetValue());
        int nSellMinions = Defs.COST_MINION[minionData._rank];
        reinforceCost.Add(nSellMinions);
        BTLocalUser.Instance.AddToken(TOKEN.MEDAL, reinforceCost);

        RemoveItem(itemId);
    }

    /// <summary>
    /// Refunds the full reinforce cost from 0 to the current value and resets reinforce to 0,
    /// keeping the minion itself.
    /// </summary>
    public void WithdrawMedal(uint itemId)
    {
        BTItem btItem = GetData(itemId);
        BTMinionData minionData = btItem as BTMinionData;

        BTDouble reinforceCost = BTDataManager.Instance.GetCostReinforce_from_to(0, minionData._reinforce.GetValue());
        BTLocalUser.Instance.AddToken(TOKEN.MEDAL, reinforceCost);

        minionData._reinforce = new BTSafeInt(0);
    }

    /// <summary>
    /// Tops the shop up to NUM_PARTS normal items. A list that is already full gets no normal
    /// items, but the diamond roll still happens.
    /// </summary>
    protected override void ShuffleRandomItems()
    {
        while (_shopItemIndexList.Count < NUM_PARTS)
        {
            int rankR = _relicSystem.GetRankRandom();
            bool isExist = false;
            int index = -1;

            int repeatCount = 0;
            // Retries a duplicate index at most three draws in total. After the third draw the
            // result is accepted even if it duplicates an existing entry, so the loop cannot spin
            // forever on a small rank pool.
            do
            {
                repeatCount += 1;

                isExist = false;

                index = BTDataManager.Instance.GetRandomMinionIndex_fromRank(rankR);

                foreach (BTShopItem compareItem in _shopItemIndexList)
                {
                    if (compareItem._index == index)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (repeatCount > 2)
                    break;

            } while (isExist == true);

            BTShopItem item = new BTShopItem(index, TYPE_SHOP_ITEM.NORMAL);
            _shopItemIndexList.Add(item);
        }

        //Diamond cell minion
        int prob = UnityEngine.Random.Range(0, 100);
        if (prob < 20)
        {
            int rankR = 4;

            int rareV = UnityEngine.Random.Range(0, 100);
            if (rareV == 0)
            {
                rankR = 5;
            }

            int index = BTDataManager.Instance.GetRandomMinionIndex_fromRank(rankR);

            BTShopItem diaItem = new BTShopItem(index, TYPE_SHOP_ITEM.SPEND_DIA);

            _shopItemIndexList.Add(diaItem);

            return;
        }

    }

    /// <summary>
    /// Buys a shop row with medals priced by rank. It refuses only when both the deck and the
    /// inventory are full; AddNewItem then picks where the minion goes.
    /// </summary>
    protected override void BuyItem(int row)
    {
        BTShopItem shopItem = _shopItemIndexList[row];
        int index = shopItem._index;
        BT_DB.MinionParam pInfo = BTDataManager.Instance.GetMinionInfo(index);
        int rank = pInfo.Rank;

        int costV = Defs.COST_MINION[pInfo.Rank];

        BTDouble costToken = new BTDouble(costV);
        if (BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL, costToken) == false)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, 1);

            return;
        }

        int deckCnt = GetCountOnDeck();
        int invenCnt = GetCountOnInven();


        int deckSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION);
        int invenSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION);

        //if there is no more space, then alert
        if (deckCnt >= deckSize)
        {
            if (invenCnt >= invenSize)
            {
                //There is no empty slot in table and inven.
                PopupManager.Instance.Show(POPUP.COMMON, 0, 4);
                return;
            }
        }
      
        // The minion is added before its shop row is removed and before medals are spent. Because
        // all checks already passed, these steps complete together.
        AddNewItem(index);

        _shopItemIndexList.RemoveAt(row);

        ReloadShopTableV();
        ReloadMainList();
        ReloadMainTableV();

        BTLocalUser.Instance.SpendToken(TOKEN.MEDAL, costToken);

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);

        BTLocalUser.Instance.SaveMB();
        
    }

    /// <summary>
    /// Grants one minion, picked uniformly from eight fixed indices, at no cost. Placement is the
    /// deck if it has room, else the inventory if that has room, else the deck anyway, even beyond
    /// the deck size.
    /// </summary>
    public void AddMagicMinion_5Rank_Forcely()
    {
        
        int[] magicMinions = { 10 /*Schmuck*/, 8 /*Home Alone*/, 27/*Valentine Bomber*/, 25/*Chocolate Reindeer*/, 26/*Reindeer Gunner*/, 43/*Life Alone*/, 59/*Hawk*/, 69/*최후의 배치*/};
        int randV = UnityEngine.Random.Range(0, magicMinions.Length);
        int index = magicMinions[randV];

        BT_DB.MinionParam pInfo = BTDataManager.Instance.GetMinionInfo(index);
        
        int deckCnt = GetCountOnDeck();
        int invenCnt = GetCountOnInven();


        int deckSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION);
        int invenSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION);

        bool isOnDeck = false;
        if (deckCnt < deckSize)
        {
            isOnDeck = true;
        }
        else 
        {
            if (invenCnt < invenSize)
            {
                isOnDeck = false;
            }
            else
            {
                isOnDeck = true;
            }
        }


        // Local ids are regenerated until CheckNewID accepts one, so the new entry cannot
        // overwrite an existing key.
        uint localId = Formula.GetLocalID();
        while (CheckNewID(localId) == false)
        {
            localId = Formula.GetLocalID();
        }

        BTMinionData newData = new BTMinionData(localId
                                                , index
                                                , pInfo.Rank
                                                , 0
                                                , 0
                                                , isOnDeck
                                                );

        _items[localId] = newData;

        //add to pool as idle server
        if (isOnDeck)
        {
            m_gc.AddServantToPool(index);
            //reserve recalling
            ReserveRecallMinion(localId);
        }

        //load activated
        ReloadMainList();
        ReloadMainTableV();

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);

        BTLocalUser.Instance.SaveMB();
        
    }


    /// <summary>
    /// Rebuilds the deck list and its view for callers outside this class.
    /// </summary>
    public void RefreshMainList()
    {
        ReloadMainList();
        ReloadMainTableV();
    }

    /// <summary>
    /// Same flow as BuyItem but paid in diamonds at a fixed cost. The shop row is removed and
    /// reloaded before the minion is added, and an analytics event records the spend.
    /// </summary>
    protected void BuyItemDia(int row)
    {
        BTShopItem curItem = _shopItemIndexList[row];
        int index = curItem._index;

        if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_MINION_DIA) == false)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, 0); 
            return;
        }

        int deckCnt = GetCountOnDeck();
        int invenCnt = GetCountOnInven();


        int deckSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION);
        int invenSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION);

        //if there is no more space, then alert
        if (deckCnt >= deckSize)
        {
            if (invenCnt >= invenSize)
            {
                //There is no empty slot in table and inven.
                PopupManager.Instance.Show(POPUP.COMMON, 0, 4);
                return;
            }
        }

        // Removing the row shifts every later shop row down by one; the reload that follows
        // rebinds the cells to the new indices.
        _shopItemIndexList.RemoveAt(row);

        ReloadShopTableV();

        AddNewItem(index);

        ReloadMainList();
        ReloadMainTableV();

        BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_MINION_DIA));

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);

        //analytics
        string evt = "UseDia";
        var paramD = new Dictionary<string, object>();
        paramD.Add("num_dia", Defs.COST_MINION_DIA);
        paramD.Add("timing", "buy_minion_by_dia");
        UnityEngine.Analytics.Analytics.CustomEvent(evt, paramD);

        BTLocalUser.Instance.SaveMB();
    }

    /// <summary>
    /// Places a new minion on the deck when the deck has room, otherwise in the inventory. If both
    /// are full, it still goes to the inventory, because isOnDeck keeps its false default; the buy
    /// paths check capacity first.
    /// </summary>
    protected override void AddNewItem(int itemIndex)
    {
        BT_DB.MinionParam pInfo = BTDataManager.Instance.GetMinionInfo(itemIndex);
        
        int deckCnt = GetCountOnDeck();
        int invenCnt = GetCountOnInven();

        bool isOnDeck = false;
        if (deckCnt < BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION))
        {
            isOnDeck = true;
        }
        else if (invenCnt < BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION))
        {
            isOnDeck = false;
        }

        uint localId = Formula.GetLocalID();
        while (CheckNewID(localId) == false)
        {
            localId = Formula.GetLocalID();
        }

        BTMinionData newData = new BTMinionData(localId
                                                , itemIndex
                                                , pInfo.Rank
                                                , 0
                                                , 0
                                                , isOnDeck
                                                );

        _items[localId] = newData;

        //반드시 isOnDeck이후에 _items에 데이터가 누적되어야 한다.
        if (isOnDeck)
        {
            m_gc.AddServantToPool(itemIndex);

            //reserve recalling
            ReserveRecallMinion(localId);
        }
    }

    /// <summary>
    /// Levels a deck minion up by add, paid in gold. Inventory minions and unknown ids return
    /// false.
    /// </summary>
    bool UpgradeItem(uint itemID, int add)
    {
        if (_items.ContainsKey(itemID) == true)
        {
            BTMinionData minion = _items[itemID] as BTMinionData;
            if (minion._isOnDeck == false)
                return false;

            BTDouble totalCost = new BTDouble(0);
            // The cost is the sum of the per-level costs from the current level upward. For
            // example, level 5 with add 10 sums the costs at levels 5 through 14, before the relic
            // discount is applied.
            for (int i=0; i<add; ++i)
            {
                BTDouble cost = BTDataManager.Instance.GetCostLevupMinion(minion._rank, minion._level + i);
                BTDouble tempDouble = new BTDouble(cost);
                totalCost.Add(tempDouble);
            }

            int value = m_gc.m_relicC.GetMinionUpgradeDecreaseEffect();
            totalCost.DecreaseEffect(value);

            if (BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, totalCost) == false)
            {
                return false;
            }

            // The hard cap of 2000 and the rank's level maximum are checked after the gold check;
            // gold is spent only after LevelUP.
            if (minion._level + add > 2000)
                return false;

            int leftMaxRank = Defs.GetMaxLevelRank(minion._rank);
            if (minion._level + add > leftMaxRank)
            {
                return false;
            }

            minion.LevelUP(add);

            BTLocalUser.Instance.SpendToken(TOKEN.GOLD, totalCost);

            return true;
        }

        return false;
    }

    protected override void ShowDetailItem(uint itemID, int index)
    {
        PopupManager.Instance.Show(POPUP.MINION_DETAIL, itemID, index);
    }

    public override void ReloadMainTableV()
    {
        m_mainTableV.ReloadData();
    }

    protected override void ReloadShopTableV()
    {
        m_shopTableV.ReloadData();
    }

    public override void ReloadInvenTableV()
    {
        m_invenTableV.ReloadData();
    }

    /// <summary>
    /// After a move, a minion now on the deck is scheduled to be recalled. The id is looked up
    /// directly, so it must exist.
    /// </summary>
    protected override void OnUseItem(uint itemId)
    {
        BTItem foundItem = _items[itemId];
        if (foundItem._isOnDeck == true)
        {
            ReserveRecallMinion(itemId);
        }
    }

    /// <summary>
    /// A minion moved to the inventory loses its level; reinforce is kept.
    /// </summary>
    protected override void PrepareMoveToInven(BTItem item)
    {
        BTMinionData minionD = item as BTMinionData;
        minionD.ClearLevel();
    }

    /// <summary>
    /// Reports whether any minion's level exceeds its rank's maximum. Items that are not
    /// BTMinionData are skipped.
    /// </summary>
    public bool IsAbusingMinionLevel()
    {
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            BTMinionData minion = pair.Value as BTMinionData;
            if (minion != null)
            {
                if (minion._level > Defs.GetMaxLevelRank(minion._rank))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Reports whether any item's reinforce exceeds its rank's maximum, reading the fields from the
    /// BTItem base.
    /// </summary>
    public bool IsAbusingMinionReinforce()
    {
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            if (pair.Value._reinforce.GetValue() > Defs.GetMaxReinforceRank(pair.Value._rank))
            {
                return true;
            }
        }

        return false;
    }
    #endregion


    #region - TableView -
    /// <summary>
    /// The deck view has one row per deck minion, and the shop view one row per shop entry. Any
    /// other view is treated as the inventory.
    /// </summary>
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        int rows = 0;
        if (tableView == m_mainTableV)
        {
            //activated minion
            foreach (KeyValuePair<uint, BTItem> pair in _items)
            {
                if (pair.Value._isOnDeck)
                    rows += 1;
            }

            return rows;
        }
        else if (tableView == m_shopTableV)
        {
            rows = _shopItemIndexList.Count;
            return rows;
        }
        else
        {
            int invenR = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION);

            //inactivated minion
            foreach (KeyValuePair<uint, BTItem> pair in _items)
            {
                if (pair.Value._isOnDeck == false)
                    rows += 1;
            }

            const float space = NUM_PARTS;
            // Inventory rows come from the capacity, not from the item count, so empty slots still
            // show. For example, a capacity of 12 gives (12 + 4) / 5 = 3 rows, the ceiling of 12 /
            // 5.
            int dround = (int)((invenR + space - 1) / space);

            return dround;
        }
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Rows are square-ish, sized from the screen width divided by 6.1. A 1080-pixel-wide
        // screen gives about 177 pixels per row.
        return Screen.width / (NUM_PARTS + 1 + 0.1f);
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        if (tableView == m_mainTableV)
        {
            // The deck rows index `_mainItemList`, so it must be rebuilt (ReloadMainList) before
            // the deck view reloads, or rows may point past the list or at stale ids.
            uint minionId = _mainItemList[row];
            BTItem btItem = _items[minionId];
            BTMinionData minionD = btItem as BTMinionData;

            CellMinion cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellMinion;
            if (cell == null)
            {
                cell = GameObject.Instantiate(m_cellPrefab);
            }

            cell.Reset(minionD);

            cell._tuiLevelUp.text = BTDataManager.Instance.GetLocalizedString("uiLevelup");

            // Cells are reused across rows, so every listener is removed before new ones are
            // added. Otherwise a reused cell would fire handlers for its previous row as well.
            cell._btnBuy.onClick.RemoveAllListeners();
            cell._btnLeft.onClick.RemoveAllListeners();
            cell._btnLeft.onClick.AddListener(()=>
            {
                bool tutoDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_MINION_DETAIL);
                if (tutoDone == false)
                {
                    BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_MINION_DETAIL, 1f/100f);
                    UnactiveArrowDetail();
                }

                ClickFront(minionId, -1);
                return;
            });

            cell._btnContinueLevUp.onLongPress.RemoveAllListeners();
            // The lambdas capture this row, so the row and cell lookup in UpgradeBy stays correct
            // only until the table reloads and rebinds the cells.
            cell._btnContinueLevUp.onLongPress.AddListener(()=>
            {
                ClickUpgradeLong(row);
                return;
            });

            cell._btnContinueLevUp.onLongFinish.RemoveAllListeners();
            cell._btnContinueLevUp.onLongFinish.AddListener(()=>
            {
                ClickEndLong(row);
                return;
            });

            return cell;
        }
        else if (tableView == m_shopTableV)
        {
            BTShopItem curItem = _shopItemIndexList[row];
            int minionIndex = curItem._index;

            CellMinion cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellMinion;
            if (cell == null)
            {
                cell = GameObject.Instantiate(m_cellPrefab);
            }

            // Shop cells are filled from the minion index and item type only, because shop entries
            // have no owned data.
            cell.ResetNoEffect(minionIndex, curItem._type);

            cell._tuiBuy.text = BTDataManager.Instance.GetLocalizedString("uiBuy");

            cell._btnUpgrade.onClick.RemoveAllListeners();
            cell._btnBuy.onClick.RemoveAllListeners();
            cell._btnBuy.onClick.AddListener(()=>
            {
                ClickBuy(row);
                return;
            });

            cell._btnBuyDia.onClick.RemoveAllListeners();
            cell._btnBuyDia.onClick.AddListener(()=>
            {
                ClickBuyDia(row);
                return;
            });

            cell._btnLeft.onClick.RemoveAllListeners();
            cell._btnLeft.onClick.AddListener(()=>
            {
                // Shop details are opened with item id 0 and the catalog index, whereas deck
                // details pass the owned id and -1.
                ClickFront(0, minionIndex);
                return;
            });

            cell._btnContinueLevUp.onLongPress.RemoveAllListeners();

            return cell;
        }
        else
        {
            CellMinionInven cell = tableView.GetReusableCell(m_cellInvenPrefab.reuseIdentifier) as CellMinionInven;
            if (cell == null)
            {
                cell = GameObject.Instantiate(m_cellInvenPrefab);
            }

            // Each inventory row shows NUM_PARTS slots. Row 2, slot 3 reads list position 3 + 2 *
            // 5 = 13, and positions past the end of the list clear their slot.
            for (int i = 0; i < NUM_PARTS; ++i)
            {
                CellPartMinionInven cellPart = cell._parts[i];
                
                int minionIdIndex = i + (row * NUM_PARTS);

                if (minionIdIndex < _invenItemList.Count)
                {
                    uint minionId = _invenItemList[minionIdIndex];
                    BTItem btItem = _items[minionId];
                    BTMinionData minionD = btItem as BTMinionData;

                    cellPart.SetItem(minionD);
                }
                else
                {
                    cellPart.Clear();
                }
                
            }

            return cell;
        }
    }

    /// <summary>
    /// Runs on each long-press repeat; the first one moves the state from idle to step 1. The step
    /// size after that comes from the state that Update and UpgradeBy maintain.
    /// </summary>
    void ClickUpgradeLong(int row)
    {
        if (_isLongUpgradeStatus == 0)
        {
            _isLongUpgradeStatus = 1;
        }

        if (_isLongUpgradeStatus == 1)
        {
            UpgradeBy(row, 1);
        }
        else if (_isLongUpgradeStatus == 2)
        {
            UpgradeBy(row, 10);
        }
        else if (_isLongUpgradeStatus == 3)
        {
            UpgradeBy(row, 100);
        }
    }
    
    /// <summary>
    /// A release with the state still 0 means no long-press event fired, so it counts as a tap and
    /// upgrades by 1. Every release then resets the state, the timer and both limit flags.
    /// </summary>
    void ClickEndLong(int row)
    {
        if (_isLongUpgradeStatus == 0)
        {
            GetComponent<AudioSource>().PlayOneShot(m_sound_click);
            UpgradeBy(row, 1);
        }


        _isLongUpgradeStatus = 0;
        _elapsForLong = 0f;
        _isLimitLong100 = false;
        _isLimitLong10 = false;
    }

    /// <summary>
    /// Upgrades the minion shown in the given deck row, taken from the live cell's data. If that
    /// row's cell is not materialized, it returns early without upgrading.
    /// </summary>
    void UpgradeBy(int row, int add)
    {

        bool tutoDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_MINION_UPGRADE);
        if (tutoDone == false)
        {
            BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_MINION_UPGRADE, 1f/100f);
            UnactiveArrowUpgrade();
        }

        TableViewCell curCell = m_mainTableV.GetCellAtRow(row);
        if (curCell == null)
            return;

        CellMinion cell = curCell as CellMinion;

        BTMinionData minion = cell._minionData;

        //upgrade
        bool success = UpgradeItem(minion.GetId(), add);
        if (success)
        {
            GetComponent<AudioSource>().PlayOneShot(m_sound_click);
        }
        else
        {
            // On failure, the long press steps down and locks the level above it. From step 10, it
            // drops to 1 and locks both 10 and 100. From step 100, it drops to 10 and locks 100.
            // Update then cannot raise it back during this press.
            if (_isLongUpgradeStatus == 2)
            {
                _isLimitLong10 = true;
                _isLimitLong100 = true;
                _isLongUpgradeStatus = 1;
            }
            else if (_isLongUpgradeStatus == 3)
            {
                _isLimitLong100 = true;
                _isLongUpgradeStatus = 2;
            }
            else if (_isLongUpgradeStatus > 3)
            {
                _isLimitLong100 = true;
                _isLongUpgradeStatus = 2;
            }
        }

        cell.ResetDisplay(success);
    }

    /// <summary>
    /// Opens a diamond confirmation popup. The diamond balance is checked again inside the confirm
    /// callback, because it may have changed while the popup was open, and BuyItemDia checks it
    /// once more.
    /// </summary>
    void ClickBuyDia(int row)
    {
        PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, (uint)Defs.COST_MINION_DIA, 6, ()=>
            {
                if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_MINION_DIA) == false)
                {
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
                    return;
                }

                PopupManager.Instance.CloseLastPopup();

                BuyItemDia(row);
                return;
            });
    }

    void ClickBuy(int row)
    {
        BuyItem(row);
    }

    void ClickFront(uint mid, int index)
    {
        ShowDetailItem(mid, index);
    }

    /// <summary>
    /// Sets the revolution target and fills each of up to five material slots from the revolution
    /// table. A value of -1 marks an empty slot. For each used slot, the first owned id with that
    /// index, as reported by m_myDeckC, is registered. Medals are then recomputed.
    /// </summary>
    public override void ResetRevolution(uint id)
    {
        _revolutionData._targetId = id;

        BTItem curItem = GetData(id);
        BT_DB.RevParam pRevInfo = BTDataManager.Instance.GetRevolutionMinionInfo(curItem._index);
        if (pRevInfo != null)
        {
            for (int i=0; i<5; ++i)
            {
                int rev = -1;
                if (i == 0)
                    rev = pRevInfo.Material0;
                else if (i == 1)
                    rev = pRevInfo.Material1;
                else if (i == 2)
                    rev = pRevInfo.Material2;
                else if (i == 3)
                    rev = pRevInfo.Material3;
                else if (i == 4)
                    rev = pRevInfo.Material4;

                if (rev != -1)
                {
                    List<uint> idsAll = BTGameController.Instance.m_myDeckC.GetIdsFromIndex(rev);
                    if (idsAll.Count > 0)
                    {
                        BTGameController.Instance.m_myDeckC.AddRevMaterial(rev, idsAll[0]);
                    }
                }
            }
        }

        CalcRevMedals();
    }

    /// <summary>
    /// The medal total is the reinforce refund of the target, counted from 0, plus the same refund
    /// for every registered material. Only the medal part is cleared first, so the registered
    /// materials are kept.
    /// </summary>
    public override void CalcRevMedals()
    {
        //reset only medal
        _revolutionData.ClearMedal();

        uint targetId = _revolutionData._targetId;
        BTItem btItem = GetData(targetId);
        BTMinionData minionData = btItem as BTMinionData;

        BTDouble reinforceCost = BTDataManager.Instance.GetCostReinforce_from_to(0, minionData._reinforce.GetValue());
        _revolutionData.AddMedals(TOKEN.MEDAL, reinforceCost);

        Dictionary<int, uint> materials = _revolutionData.GetMaterials();

        foreach (KeyValuePair<int, uint> pair in materials)
        {
            BTItem curItem = GetData(pair.Value);
            BTMinionData curMinionData = curItem as BTMinionData;

            BTDouble curReinforceCost = BTDataManager.Instance.GetCostReinforce_from_to(0, curMinionData._reinforce.GetValue());
            _revolutionData.AddMedals(TOKEN.MEDAL, curReinforceCost);
        }
    }
    #endregion

    #region - Move to Inven/Deck
    /// <summary>
    /// Toggles a minion between the deck and the inventory after checking that the destination has
    /// room, with a different popup code for each side. Moving to the inventory clears its level
    /// before the lists reload.
    /// </summary>
    public void MoveItemDeck(uint itemId)
    {
        if (_items.ContainsKey(itemId) == true)
        {
            BTItem foundItem = _items[itemId];
            if (foundItem._isOnDeck == true)
            {
                //inven case
                int invenR = GetCountOnInven();
                int invenSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION);

                if (invenR >= invenSize)
                {
                    //There is no empty slot in inven.
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 9);
                    return;
                }
            }
            else
            {
                //deck case
                int deckR = GetCountOnDeck();
                int maxDeckSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION);
                if (deckR >= maxDeckSize)
                {
                    //there is no empty slot in deck
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 7);
                    return;
                }
            }

            foundItem._isOnDeck = !foundItem._isOnDeck;

            if (foundItem._isOnDeck == false)
            {
                PrepareMoveToInven(foundItem);
            }


            ReloadMainList();
            ReloadMainTableV();
            ReloadInvenList();
            ReloadInvenTableV();
        }

        // These notifications, OnUseItem and the popup close run even when the id is unknown or
        // the move did nothing.
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);

        OnUseItem(itemId);

        PopupManager.Instance.CloseLastPopup();
    }

    /// <summary>
    /// Counts are recomputed by scanning `_items` on each call rather than cached, so they reflect
    /// every toggle immediately.
    /// </summary>
    public int GetCountOnDeck()
    {
        int count = 0;
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            if (pair.Value._isOnDeck == true)
            {
                count += 1;
            }
        }

        return count;
    }

    public int GetCountOnInven()
    {
        int count = 0;
        foreach (KeyValuePair<uint, BTItem> pair in _items)
        {
            if (pair.Value._isOnDeck == false)
            {
                count += 1;
            }
        }

        return count;
    }
    #endregion

    #region - Tutorial -
    /// <summary>
    /// Tutorial arrows always target deck row 0, and nothing happens when that cell is not
    /// currently materialized.
    /// </summary>
    public void ActiveArrowUpgrade_Conditionally()
    {
        CellMinion cell = (CellMinion)m_mainTableV.GetCellAtRow(0);
        if (cell != null)
            cell.ActiveArrowUpgrade();
    }

    public void ActiveArrowDetail_Conditionally()
    {
        CellMinion cell = (CellMinion)m_mainTableV.GetCellAtRow(0);
        if (cell != null)
            cell.ActiveArrowDetail();
    }

    void UnactiveArrowUpgrade()
    {
        CellMinion cell = (CellMinion)m_mainTableV.GetCellAtRow(0);
        if (cell != null)
            cell.UnactiveArrowUpgrade();
    }

    void UnactiveArrowDetail()
    {
        CellMinion cell = (CellMinion)m_mainTableV.GetCellAtRow(0);
        if (cell != null)
            cell.UnactiveArrowDetail();
    }
    #endregion

}
