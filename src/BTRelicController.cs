/*
 * Manages the player's relics. It rebuilds an id-keyed dictionary of relic items from loaded save
 * data, keeps a shop list and a sorted inventory id list, and serves both to two table views as
 * their data source. Whether a relic is equipped is stored in BTLocalUser's _gearRelics slots, not
 * in the items: a relic counts as on the deck only while its gear slot is EQUIPED with that
 * relic's id, and every other owned relic is inventory. After buying, selling, upgrading,
 * equipping or revolution, CalcAllEffects rebuilds a 27-entry effect total list, which the getters
 * read by fixed index. Shop refreshes use a ticket token timed through BTUpgradeController. Init
 * must run first, because it creates every collection the other methods use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class BTRelicController : MonoBehaviour, Tacticsoft.ITableViewDataSource
{
    /// <summary>
    /// Number of relic parts packed into one inventory table row. Row r shows inventory list
    /// entries r*2 and r*2+1, and the inventory row count is rounded up by this value.
    /// </summary>
    private const int NUM_PARTS = 2;
    /// <summary>
    /// Cached game controller singleton, set in Init. It is used to reach the quest controller when
    /// relic effects change.
    /// </summary>
    private BTGameController        m_gc;
    /// <summary>
    /// Every owned relic keyed by its unique local id, equipped or not. Equipment is decided by the
    /// gear slots, so removing an entry here does not clear a slot that still holds its id.
    /// </summary>
    protected Dictionary<uint, BTItem> _items = null;
    protected List<uint> _mainItemList = null;     // 실제 우리 면면.
    /// <summary>
    /// Ids of relics not on the deck, in display order. ReloadInvenList rebuilds and sorts it, and
    /// GetCellForRowInTableView reads it by position. It must be rebuilt after any change to _items
    /// or the gear slots and before the inventory table reloads.
    /// </summary>
    protected List<uint> _invenItemList = null;
    /// <summary>
    /// Shop entries in display order; a shop row number is an index into this list. RemoveAt shifts
    /// every later row up by one.
    /// </summary>
    protected List<BTShopItem> _shopItemIndexList = null;
    /// <summary>
    /// Supplies a random rank for shop slots that have no fixed rank in ShuffleRandomItems.
    /// </summary>
    protected BTRelicSystem         _relicSystem        = null;

    /// <summary>
    /// Shared buffer returned by GetIdsFromIndex. Each call clears and refills it, so a caller
    /// keeping the returned list sees it change on the next call.
    /// </summary>
    protected List<uint>            _revolutionIdList    = null;
    /// <summary>
    /// Holds the revolution target id, the chosen materials keyed by table index, and the medal
    /// totals.
    /// </summary>
    protected BTRevolutionData      _revolutionData      = null;

    /// <summary>
    /// Timer controller that runs the shop refresh ticket countdown, keyed by the ticket token cast
    /// to int.
    /// </summary>
    protected BTUpgradeController   _upgradeC           = null;
    /// <summary>
    /// The token that pays for a shop refresh. It is NONE until Init sets it to RELIC_TICKET.
    /// </summary>
    protected TOKEN                 _ticketToken         = TOKEN.NONE   ;
    /// <summary>
    /// Inventory sort direction, toggled by ClickChangeSortUpDown. False selects compareUp and true
    /// selects compareDown.
    /// </summary>
    private bool _isInvenSortDown = false;
    public TopMenuItem _topMenu = null;

    /// <summary>
    /// Effect totals indexed by effect number. Init fills 27 zeros and nothing ever adds entries,
    /// so every effect index written by CalcAllEffects or read by a getter must be below 27.
    /// </summary>
    private List<int>                _currEffectValueList= null;

    //---------------------------------------------
    // UI-component
    //---------------------------------------------
    public  CellRelic               m_cellPrefab        = null;
    public  CellRelicInven          m_cellInvenPrefab   = null;
    public  Tacticsoft.TableView    m_shopTableV        = null;
    public  Tacticsoft.TableView    m_invenTableV       = null;
    /// <summary>
    /// One UI element per gear slot. Init and ReloadMainTableV index entries 0 to 9, so the array
    /// needs at least 10 elements.
    /// </summary>
    public  EquipGearUI[]           _uiEquipGears        = null;




    //! ----
    public void NotifyChangeSubToken( int subTokenNum )
    {
        // The inventory is rebuilt only while its table is active in the hierarchy. A hidden
        // inventory is rebuilt later by ClickGotoInven, ClickChangeSortUpDown or the move methods
        // before it is shown.
        bool isShowing = m_invenTableV.gameObject.activeInHierarchy;
        if (isShowing)
        {
            ReloadInvenList();
            ReloadInvenTableV();
        }
        return;
    }


    /// ---------------
    /// public
    /// ---------------
    public void Init()
    {
        // The upgrade controller is fetched from the same GameObject. If none is attached,
        // GetComponent returns null and the Init call on the next line throws.
        _upgradeC           = GetComponent<BTUpgradeController>() as BTUpgradeController;
        _upgradeC.Init(0.03f);

        // These collections must exist before Reset runs below, because Reset fills them and
        // CalcAllEffects reads them.
        _items = new Dictionary<uint, BTItem>();
        _mainItemList = new List<uint>();
        _invenItemList = new List<uint>();
        _shopItemIndexList = new List<BTShopItem>();

        _revolutionIdList   = new List<uint>();
        _revolutionData     = new BTRevolutionData();

        _relicSystem        = new BTRelicSystem();
        _relicSystem.Init();

        _topMenu.Init();

        m_gc = BTGameController.Instance;
        _ticketToken = TOKEN.RELIC_TICKET;


        // Creates 27 zero entries. CalcAllEffects only resets existing entries to zero and never
        // adds any, so the size set here bounds every effect index.
        _currEffectValueList = new List<int>();
        for (int i = 0; i < 27; ++i)
        {
            _currEffectValueList.Add(0);
        }


        // Registers this GameObject to display the five material tokens and diamonds, which are
        // the tokens Revolution grants and BuyItemDia spends.
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.MATERIAL_0, gameObject);
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.MATERIAL_1, gameObject);
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.MATERIAL_2, gameObject);
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.MATERIAL_3, gameObject);
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.MATERIAL_4, gameObject);
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.DIAMOND, gameObject);

        // Each of the first 10 gear UI entries is given its slot number as a Defs.GEAR_INDEX,
        // matching the 10 slots that ReloadMainTableV reads.
        for (int i = 0; i < 10; i++)
        {
            _uiEquipGears[i].Init((Defs.GEAR_INDEX)i);
        }

        // Reset needs _upgradeC, the collections, the effect list and the gear UI initialised
        // above, so it must stay after them.
        Reset( );

        // Both tables use this controller as their data source. The data source callbacks tell the
        // tables apart by comparing the table reference with m_shopTableV.
        m_shopTableV.dataSource = this;
        m_invenTableV.dataSource = this;

        BTLocalUser.Instance.RegistDisplayLevel( SUB_TOKEN.INVEN_RELIC, gameObject );

    }   // Init()

    //-----------------------
    public void ChangedTokenNum(BTDouble num)
    {
        // Only the shop table's visible rows are touched: the loop walks visibleRowRange from
        // range.from for range.count rows and calls InteractiveBuy on each cell that exists. The
        // num argument is not read.
        bool isShowing = m_shopTableV.gameObject.activeInHierarchy;
        if (isShowing)
        {
            UnityEngine.SocialPlatforms.Range range = m_shopTableV.visibleRowRange;
            for (int row = range.from; row < range.from + range.count; ++row ) 
            {
                Tacticsoft.TableViewCell cell = m_shopTableV.GetCellAtRow(row);
                // GetCellAtRow can return null for a row without a cell, and those rows are
                // skipped.
                if (cell != null)
                {
                    CellRelic cellShop = cell as CellRelic;
                    cellShop.InteractiveBuy();
                }
            
            }
        }
        
        return;
    }
    //------------------------------------------------
    // 인벤,메인 슬롯 등 map-data 기반의 상태를 초기화 한다.
    public void Reset(  )
    {
        // Only the shop list is cleared. _items is written per id, so a saved id replaces any
        // entry with the same key instead of adding a duplicate, and entries whose ids are absent
        // from the save data are kept.
        _shopItemIndexList.Clear();

        // 기존 데이터 초기화 + 세팅
        List<FB_BT_SAVE.FBRelicInfo> datum = BTLocalUser.Instance.GetLoadedRelicData();
        foreach (FB_BT_SAVE.FBRelicInfo item in datum)
        {
            // Per-instance fields (id, rank, reinforce, deck flag) come from the save record. Gear
            // slot, token, base cost, cost step and effect come from the relic table by table
            // index.
            BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(item.Index);

            BTItem itemData = new BTRelicData(item.Id, item.Index
                                        , item.Rank
                                        , item.Reinforce
                                        , item.IsOnDeck
                                        , (Defs.GEAR_INDEX)rp.GearIndex
                                        , (TOKEN)rp.Token
                                        , new BTDouble(rp.CostF, rp.CostJ)
                                        , new BTDouble(rp.CostupF, rp.CostupJ)
                                        , new BTItemEffect(rp.Effect, rp.EffectV, rp.EffectUp)
                                        );

            _items[item.Id] = itemData;
        }


        // Shop entries are restored as saved and in saved order, so the shop keeps its contents
        // across a restart instead of being reshuffled.
        List<BTShopItem> shopDatum = BTLocalUser.Instance.GetLoadedShopRelicData();
        foreach (BTShopItem item in shopDatum) 
        {

            _shopItemIndexList.Add(item);
        }


        //! 리프레시 토큰 처리 - (게임 시작시 1회)
        if (BTLocalUser.Instance.IsFullToken(_ticketToken, 1) == false)
        {
            // The saved ticket due time and the current time are both Unix seconds in UTC. A
            // negative difference means the due time is still ahead, so the countdown resumes
            // toward that saved time.
            double endTime_LocalUser = BTLocalUser.Instance.GetLoadedTicketEndTime(_ticketToken);
            double nowTime = Formula.GetUnixTimeStampUTC();
            double betweenDiff = nowTime - endTime_LocalUser;
            if (betweenDiff < 0)
            {
                _upgradeC.StartUpgrade((int)_ticketToken, endTime_LocalUser, false);
            }
            else
            {
                // Counts the due ticket plus the whole hours that passed after the due time. For
                // betweenDiff 5400 the loop leaves count 2 and betweenDiff -1800, so useSec becomes 1800.
                int count = 1;
                double useSec = 0;
                while (true)
                {
                    betweenDiff -= 3600;
                    if (betweenDiff < 0)
                    {
                        break;
                    }

                    count += 1;


                }   // while


                // After the loop betweenDiff lies in [-3600, 0), so useSec is the time still left
                // in the current hour, in (0, 3600].
                useSec = -betweenDiff;

                // The earned count is added to the current ticket count and the result is capped
                // at 1. If the result reaches 1, no timer starts. Otherwise the countdown restarts
                // with useSec left. Example: current 0 and count 2 give 2, which is capped to 1,
                // with no timer.
                int currToken = BTLocalUser.Instance.GetToken(TOKEN.RELIC_TICKET).GetInt1000ForSecure();
                int gainToken = currToken + count;
                if (gainToken >= 1)
                {
                    gainToken = 1;
                }
                else
                {
                    _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, useSec, false);
                }


                // The capped value is assigned rather than added, so after this call the stored
                // ticket count equals gainToken.
                BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(gainToken));

            }
        }

        // Effects are recomputed after the items load, then the gear slot UI and the inventory
        // list are rebuilt. The inventory table itself is not reloaded here.
        CalcAllEffects();
        ReloadMainTableV();
        ReloadInvenList();
    }
    /// <summary>
    /// Despite its name, Clear empties no collection and only recomputes the effect totals from the
    /// current items and gear slots.
    /// </summary>
    public void Clear()
    {
        // only calc
        CalcAllEffects( );
    }

    // E-num 순서와 동일하게 검색 인덱스별 이펙트 값들을 기억한다.
    public void CalcAllEffects( )
    {
        // 0. 전부 0으로 되돌림.
        for ( int i = 0; i < _currEffectValueList.Count; i++ )
        {
            _currEffectValueList[i] = 0;
        }

        // 1. 기본 이펙트 값
        foreach (KeyValuePair<uint, BTItem> kvp in _items)
        {
            // Only relics equipped in their own gear slot contribute. Owned relics in the
            // inventory add nothing.
            if (IsOnDeck(kvp.Value.GetId()) == false)
            {
                continue;
            }

            BTRelicData revItem = kvp.Value as BTRelicData;
            int effectIndex = revItem._effect._index;
            // An effect grows linearly with reinforce: base value plus the per-level step times
            // reinforce. Example: value 100, step 10 and reinforce 3 add 130 to that effect's
            // entry. An effect index of 27 or more throws ArgumentOutOfRangeException.
            int incValue = revItem._effect._value + revItem._effect._unitUpgrade * revItem._reinforce.GetValue();
            int currValue = _currEffectValueList[effectIndex];
            currValue += incValue;
            _currEffectValueList[effectIndex] = currValue;
        }


        // 2. 기본 캐릭터 진화단계 1당 보너스
        // 유물은 =>  quest 100% 가 아닌 값 => 원래 Quest보다 버림. (+/100). 
        // * evol 1당 역유물 유물 포인트 => (+50)   0,   1당 10 % 증가한다.
        int evol = BTLocalUser.Instance.GetLevel_RebirthStage50();
        // The rebirth bonus is added per level to entries 0, 1 and 3. Example: evol 4 adds 200, 20
        // and 24.
        int quest = 50 * evol;
        _currEffectValueList[0] += quest;
        // * evol 1당 역유물 사냥시간단축 => (+5)  2.25,     1당 0.045  당겨진다
        int spawn = 5 * evol;
        _currEffectValueList[1] += spawn;
        // * evol 1당 역유물 비용감소 => (+6)      0.45,    1당 0.009   감소한다
        int upgrade = 6 * evol;
        _currEffectValueList[3] += upgrade;

        // 3. 퀘스트 테이블 수치 + 일반 퀘스트 수준
        if (BTGameController.Instance.m_questC != null)
        {
            // Runs only when the quest controller exists, so effect totals computed before it is
            // set contain only the relic and rebirth parts.
            int max_level_quest = BTGameController.Instance.m_questC.GetQuestNum();
            for (int index_quest = 0; index_quest < max_level_quest; ++index_quest)
            {
                QuestData qd = BTGameController.Instance.m_questC.GetQuestData(index_quest);
                BT_DB.QuestParam qp = BTDataManager.Instance.GetQuestInfo(index_quest);

                // Quests whose index is above the quest buff level are skipped, so indices 0 up to
                // and including that level can contribute. Example: level 2 allows quests 0, 1 and
                // 2.
                int quest_buff_level = BTLocalUser.Instance.GetLevel_QuestBuff();
                if (index_quest > quest_buff_level)
                {
                    continue;
                }

                // A quest's buff applies once its level plus one reaches the table's activation
                // level. Example: level 4 with BuffLevActive 5 qualifies, because 4 + 1 >= 5.
                if (qd._level.GetValue() + 1 >= qp.BuffLevActive)
                {
                    int effectIndex = qp.BuffIndex;
                    int value = qp.BuffValue;

                    // The quest table's buff index addresses the same 27-entry list that relics
                    // write to, so quest and relic bonuses with the same index add together.
                    _currEffectValueList[effectIndex] += value;
                }
            } // for
        }
        
    } // CalcAllEffects
    //------------------------------------------------
    private bool CheckHaveItem( int relicIndex )
    {
        // Linear scan over all owned relics, equipped or not. It returns true as soon as one has
        // the given table index.
        foreach (KeyValuePair<uint, BTItem> kvp in _items)
        {
            if (kvp.Value._index == relicIndex)
            {
                return true;
            }
        }

        return false;
    }
    //------------------------------------------------
    public void SellItem( uint itemId )
    {
        // GetData returns null for an unknown id, and the next line dereferences the result, so
        // itemId must be an owned relic.
        BTItem item = GetData(itemId);
        BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(item._index);

        //! 착용 중이었다면 예외 처리.
        BTGearRelic targetGear = BTLocalUser.Instance._gearRelics[rp.GearIndex];
        // When the sold relic sits in its slot, the slot is emptied first so no slot keeps the id
        // of a removed relic.
        if (targetGear._statusGear == STATUS_GEAR.EQUIPED && targetGear._idRelic == itemId)
        {
            targetGear._statusGear = STATUS_GEAR.OPEN;
            targetGear._idRelic = 0u;
        }


        BTDouble cost       = new BTDouble(rp.CostF       , rp.CostJ);
        BTDouble totalCost  = new BTDouble(rp.CostF       , rp.CostJ);
        BTDouble upCost     = new BTDouble(rp.CostupF     , rp.CostupJ);
        BTDouble totalUpCost = new BTDouble(rp.CostupF     , rp.CostupJ);

        // The refund adds up the base price plus every upgrade price, matching UpgradeItem's price
        // of base + step*level. Example: base 100, step 10, reinforce 3 gives 100 + 100 + 110 +
        // 120 = 430.
        for (int i = 0; i < item._reinforce.GetValue(); ++i)
        {
            totalUpCost.Multiple(i);
            totalCost.Add(totalUpCost);
            totalCost.Add(cost);
            // The step is reset to its unmultiplied value before the next pass, so the multiplier
            // applies to the step once per pass instead of compounding.
            totalUpCost.AssignNumer(upCost);
        }


        TOKEN token = (TOKEN)rp.Token;
        // The refund is paid in the relic's own table token, the same token its purchase and
        // upgrades used.
        BTLocalUser.Instance.AddToken(token, totalCost);

        // The relic is removed before effects are recomputed, so its bonus is dropped from the
        // totals.
        RemoveItem(itemId);

        CalcAllEffects();
        m_gc.m_questC.Notify_RelicEffects();

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_RELIC);
    }
    //------------------------------------------------
    /// <summary>
    /// 장착 중 희귀도 최상급 유물 보유 수를 통해 확률 불리를 리턴.
    //  0~4 (일반 ~ 특별)
    /// </summary>
    /// <returns></returns>
    private int GetRankRatioListNum_FromCurrRelic()
    {

        // One counter per rank bucket, 0 to 4, over equipped relics only. Table ranks above 3 all
        // fall into the last bucket.
        int[] count = { 0, 0, 0, 0, 0 };
        for (int i = 0; i < BTLocalUser.Instance._gearRelics.Length; ++i)
        {
            BTGearRelic gr = BTLocalUser.Instance._gearRelics[i];
            if (gr == null)
            {
                continue;
            }

            //  착용이 잠긴 상태는 넘어간다.
            uint itemId = gr._idRelic;
            // ContainsKey skips EQUIPED slots whose stored id is not an owned relic, so a stale
            // slot id does not throw here.
            if ( gr._statusGear == STATUS_GEAR.EQUIPED && _items.ContainsKey(itemId) )
            {
                BTItem item = _items[itemId];
                BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(item._index);

                if (rp.Rank == 0)
                {
                    ++count[0];
                }
                else if (rp.Rank == 1)
                {
                    ++count[1];
                }
                else if (rp.Rank == 2)
                {
                    ++count[2];
                }
                else if (rp.Rank == 3)
                {
                    ++count[3];
                }
                else
                {
                    //4,5 랭크
                    ++count[4];
                }
            }


        } // for 

        // 특별 이상 2개 초과 => 순수 특별
        if (count[4] > 2)
        {
            // Buckets are checked from highest to lowest, and a bucket needs more than two
            // equipped relics, that is three or more. Example: two rank-4 relics and three rank-2
            // relics return 2.
            return 4;
        }
        
        if (count[3] > 2 )
        {
            return 3;
        }

        if (count[2] > 2)
        {
            return 2;
        }

        if (count[1] > 2)
        {
            return 1;
        }


        return 0; 
    }
    //------------------------------------------------
    //------------------------------------------------
    protected void ShuffleRandomItems()
    {
        
        // 해당 등급의 픽스 아이템이 없다면 그냥 -1
        int[] row_normal    = new int[] { 0, 0, 0, 0, 1, -1, -1, -1, -1, -1 };
        // Each rows entry gives fixed ranks for the 10 shop slots, and the equipped-rank result
        // picks the entry. A -1 means the slot rolls a random rank.
        int[] row_magic     = new int[] { 0, 1, 1, 1, 2, -1, -1, -1, -1, -1 };
        int[] row_rare      = new int[] { 1, 2, 2, 2, 3, -1, -1, -1, -1, -1 };
        int[] row_legend    = new int[] { 2, 3, 3, 3, 4, -1, -1, -1, -1, -1 };
        int[] row_special   = new int[] { 3, 4, 4, 4, -1, -1, -1, -1, -1,-1 };

        // The rows array index must match GetRankRatioListNum_FromCurrRelic, which returns 0 to 4.
        // Five entries cover that range.
        int[][] rows = new int[][] { row_normal, row_magic, row_rare, row_legend, row_special };
        int rowNum = GetRankRatioListNum_FromCurrRelic();
        int[] row = rows[rowNum];

        for(int i = 0;i < 10;++i)
        {
            // 해당하는 슬롯에 픽스 확률이 없으면 기본 확률에 따른다
            int rankType = -1;
            if (row.Length > i )
            {
                rankType = row[i];
                // A -1 in the chosen entry falls back to the relic system's random rank.
                if (rankType == -1)
                {
                    rankType = _relicSystem.GetRankRandom();
                } 
            }
            else
            {
                rankType = _relicSystem.GetRankRandom();
            }
          
            
            bool isDoSameItem = false;
            int index = -1;
            int tryCount = 0;
            // Draws a relic of the rank and retries while that index is already in the shop list,
            // for at most three draws. After the third draw a duplicate is kept. Because
            // ResetShopItemList clears the list first, only entries added earlier in this shuffle
            // are compared.
            do
            {
                ++tryCount;

                isDoSameItem = false;
                index = BTDataManager.Instance.GetRandomRelicIndex_fromRank(rankType);
                foreach (BTShopItem item in _shopItemIndexList)
                {
                    if (item._index == index)
                    {
                        isDoSameItem = true;
                        break;
                    }
                }

                if (tryCount > 2)
                {
                    break;
                }
            } while (isDoSameItem);

            BTShopItem shopItem = new BTShopItem(index, TYPE_SHOP_ITEM.NORMAL);
            _shopItemIndexList.Add(shopItem);


        } // for

        // 다이아 == 특별
        int diaRate = UnityEngine.Random.Range(0, 100);
        if (diaRate < 3)
        {
            int rankType = 4;
            int randVal = UnityEngine.Random.Range(0, 100);
            if (randVal == 0)
            {
                rankType = 5;   
            }
            int index = BTDataManager.Instance.GetRandomRelicIndex_fromRank(rankType);
            BTShopItem shopItem = new BTShopItem(index, TYPE_SHOP_ITEM.SPEND_DIA);
            _shopItemIndexList.Add(shopItem);
        }
    }   // ShuffleRandomItems()
    //------------------------------------------------
    /// <summary>
    /// Row에 해당하는 인덱스를 구매한다.
    /// </summary>
    /// <param name="row"></param>
    protected void BuyItem(int row)
    {
        // row is a shop list index taken when the cell was built. Both the funds check and the
        // inventory size check run before anything changes, so a refusal leaves the shop and the
        // tokens untouched.
        BTShopItem item = _shopItemIndexList[row];
        int index = item._index;

        BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(index);
        BTDouble cost = new BTDouble(rp.CostF, rp.CostJ);

        // cost
        if (BTLocalUser.Instance.IsFullToken((TOKEN)rp.Token, cost) == false)
        {
            // When IsFullToken reports false for this relic's table cost in its own token, the
            // lack popup shows and the purchase stops.
            PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.TOKEN_LACK);

            return;
        }

        // Inventory size counts only relics not on the deck, so equipped relics do not use
        // inventory space.
        int invenSize = GetCountOnInven();
        int invenMax = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC);
        if (invenSize >= invenMax)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.RELIC_INVEN_FULL);

            return;
        }

        // The entry is removed and the table reloaded before the relic is added, because every
        // later row index shifts by one and cells bound to old row numbers must be rebuilt.
        _shopItemIndexList.RemoveAt(row);

        ReloadShopTableV();
        AddNewItem(index);

        // The token is spent only after the relic exists, using the same table price that was
        // checked above.
        BTLocalUser.Instance.SpendToken((TOKEN)rp.Token, cost);

        CalcAllEffects();
        m_gc.m_questC.Notify_RelicEffects();

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_RELIC);
        // The purchase is saved right away, so the token spend, the new relic and the shorter shop
        // list are persisted together.
        BTLocalUser.Instance.SaveMB();
        return;
    }
    //------------------------------------------------
    /// <summary>
    /// Row에 해당하는 인덱스를 구매한다.
    /// </summary>
    /// <param name="row"></param>
    protected void BuyItemDia(int row)
    {
        // Follows BuyItem, but the price is the fixed Defs.COST_RELIC_DIA in diamonds, whatever
        // the relic's table cost, and an analytics event is sent at the end.
        BTShopItem item = _shopItemIndexList[row];
        int index = item._index;

        // cost
        if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_RELIC_DIA) == false)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.LACK_DIAMOND);

            return;
        }

        int invenSize = GetCountOnInven();
        int invenMax = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC);
        if (invenSize >= invenMax)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.RELIC_INVEN_FULL);

            return;
        }

        _shopItemIndexList.RemoveAt(row);

        ReloadShopTableV();
        AddNewItem(index);

        BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_RELIC_DIA));

        CalcAllEffects();
        m_gc.m_questC.Notify_RelicEffects();

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_RELIC);
        BTLocalUser.Instance.SaveMB();

        UnityEngine.Analytics.Analytics.CustomEvent("UseDia", new Dictionary<string, object> { { "num_dia", Defs.COST_RELIC_DIA }, { "timing", "buy_relic_by_dia" } });
        return;
    }
    //------------------------------------------------
    public bool IsFullInven()
    {
        // The same inventory limit check that the purchases and MoveRelicToInven use: it counts
        // relics not on the deck against the INVEN_RELIC size.
        int invenSize = GetCountOnInven();
        int invenMax = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC);
        if (invenSize >= invenMax)
        {
            return true;
        }

        return false;
    }
    //------------------------------------------------
    public void AppendRelic( int index)
    {
        // Adds a relic by table index with no cost and no inventory size check, then recomputes
        // effects and notifies listeners of the inventory change.
        AddNewItem(index);

        CalcAllEffects();
        m_gc.m_questC.Notify_RelicEffects();

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_RELIC);
    }
    //------------------------------------------------
    protected uint AddNewItem( int itemIndex )
    {
        BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(itemIndex);

        // Draws local ids until one is not already a key in _items, so the new relic cannot
        // overwrite an existing one.
        uint itemId = Formula.GetLocalID();
        while( CheckNewID(itemId) == false )
        {
           itemId = Formula.GetLocalID();
        }
        int countOnMainSlot = GetCountOnInven();

        bool isDoDeck = false;
        if (countOnMainSlot < BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC))
        {
            isDoDeck = false;
        }


        // New relics start at reinforce 0 with the deck flag false, and no gear slot holds their
        // id, so they go into the inventory. Rank, slot, token, costs and effect come from the
        // table.
        BTItem newItem = new BTRelicData(itemId, itemIndex, rp.Rank, 0, isDoDeck, (Defs.GEAR_INDEX)rp.GearIndex, (TOKEN)rp.Token, new BTDouble(rp.CostF, rp.CostJ), new BTDouble(rp.CostupF, rp.CostupJ), new BTItemEffect(rp.Effect, rp.EffectV, rp.EffectUp));

        _items[itemId] = newItem;

        // The new id is returned so Revolution can put the new relic into the slot its target
        // occupied.
        return itemId;  // 옵션으로 반환한다.
    }
    //------------------------------------------------
    public void UpgradeItem(uint itemID)
    {
        // Unknown ids do nothing. The price at reinforce k is base + step*k. Example: base 100,
        // step 10 and reinforce 3 cost 130, charged in the relic's table token.
        if(_items.ContainsKey(itemID))
        {
            BTRelicData item = _items[itemID] as BTRelicData;
            BT_DB.RelicParam rp  = BTDataManager.Instance.GetRelicInfo(item._index);
            BTDouble cost       = new BTDouble(rp.CostF, rp.CostJ);
            BTDouble upCost     = new BTDouble(rp.CostupF, rp.CostupJ);

            upCost.Multiple(item._reinforce.GetValue());
            cost.Add(upCost);

            // 토큰 비교 OK. 강화량 체크 OK
            if(BTLocalUser.Instance.IsFullToken((TOKEN)rp.Token, cost) == false )
            {
                return ;
            }

            // Reinforce is capped at 20, so a relic at 20 is refused. This check runs after the
            // funds check, and both refusals return silently with nothing spent.
            if (item._reinforce.GetValue() + 1 > 20)
            {
                return;
            }

            // Reinforce goes up before the spend and the recompute, so the new effect totals use
            // the new level.
            item.ReinforceUp(1);

            BTLocalUser.Instance.SpendToken((TOKEN)rp.Token, cost);

            CalcAllEffects();
            m_gc.m_questC.Notify_RelicEffects();

            BTLocalUser.Instance.SaveMB();
        }
    }
    //------------------------------------------------
    public void ReloadMainTableV()
    {
        // 임의로 갯수를 바꿀 순 없으므로 10개에 대해 반영한다.
        BTGearRelic[] equipGears = BTLocalUser.Instance._gearRelics;
        // Exactly 10 slots are walked, so _gearRelics and _uiEquipGears must both have at least 10
        // entries. A null slot entry throws here.
        for (int i = 0; i < 10; ++i)
        {
            BTGearRelic currGear = equipGears[i];
            if (currGear._statusGear == STATUS_GEAR.EQUIPED)
            {
                uint itemId = currGear._idRelic;
                BTItem item = GetData(itemId);
                // If an EQUIPED slot holds an id that is not owned, its UI element is left as it
                // was.
                if (item != null )
                {
                    _uiEquipGears[i].Equip(item.GetId());
                }
            }
            else if (currGear._statusGear == STATUS_GEAR.LOCKED)
            {
                _uiEquipGears[i].Lock();
            }
            else
            {
                _uiEquipGears[i].Open();
            }
           
        }

        
    }
    //------------------------------------------------
    protected void ReloadShopTableV()
    {
        //! 상점 테이블V에 뿌린 바 있으므로
        m_shopTableV.ReloadData();

    }// ReloadShopTableV()
    //------------------------------------------------
    public void ReloadInvenTableV()
    {
        // This only redraws the table. The row data comes from _invenItemList, so ReloadInvenList
        // must run first for the change to show.
        m_invenTableV.ReloadData();
    }
    //------------------------------------------------
    protected void OnUseItem(uint itemId)
    {
        Debug.Log(" 유물 장착/해제하면 효과 계산을 다시 해야지..");
        // Recomputes the totals for every equipped relic, not only the one given, then tells the
        // quest controller.
        CalcAllEffects();
        m_gc.m_questC.Notify_RelicEffects();
    }
    //------------------------------------------------
    protected void RemoveItem(uint itemId)
    {
        // Unknown ids are ignored. Gear slots that still hold the id are not touched, so callers
        // empty those slots first.
        if (_items.ContainsKey(itemId))
        {
            _items.Remove(itemId);
        }
        
    }
    //------------------------------------------------
    public BTItem GetData(uint itemId)
    {
        // Returns null for an id not in _items. Several callers use the result without a null
        // check.
        if (_items.ContainsKey(itemId))
        {
            return _items[itemId];
        }

        return null;
    }
    //------------------------------------------------
    public bool IsOnDeck( uint relicId )
    {
        // The indexer throws KeyNotFoundException for an unknown id. A relic is on the deck only
        // if the slot for its table gear index is EQUIPED with this exact id; another relic of the
        // same slot kind does not count.
        BTItem relicItem = _items[relicId];

        BT_DB.RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(relicItem._index);
        int gearIndex = relicInfo.GearIndex;
        BTGearRelic targetGear = BTLocalUser.Instance._gearRelics[gearIndex];
        if (targetGear._statusGear == STATUS_GEAR.EQUIPED && targetGear._idRelic == relicId)
        {
            return true;
        }

        return false;
    }

    //------------------------------------------------
    public void ShowDetailFromInven(uint itemID)
    {
        // Opens the detail popup with the relic id, and -1 as the third argument.
        PopupManager.Instance.Show(POPUP.RELIC_DETAIL, itemID, -1);
    }

    //------------------------------------------------
    // 퀘스트 골드 증가량 뻥튀기.
    public int GetQuestGoldIncreaseEffect()
    {
        // The effect getters read fixed entries of the totals list and are only current after the
        // latest CalcAllEffects.
        return _currEffectValueList[0];
    }
    //------------------------------------------------
    //  퀘스트 보스 제한 시간
    public int GetQuestTimeDecreaseEffect()
    {
        return _currEffectValueList[1];
    }
    //------------------------------------------------
    // 개방되는데 필요한 시간 감소.
    public int GetQuestOpenDecreaseEffect()
    {
        return _currEffectValueList[2];
    }
    //------------------------------------------------
    //  퀘스트 개조시 필요 비용 감소
    public int GetQuestUpgradeCostDecreaseEffect()
    {
        return _currEffectValueList[3];
    }
    //------------------------------------------------
    // 몬스터 스폰 - 소환 시간 감소 뻥튀기.
    public int GetSpawnTimeDecreaseEffect()
    {
        return _currEffectValueList[4];
    }
    //------------------------------------------------
    // 개조시 필요 비용 감소
    public int GetMinionUpgradeDecreaseEffect()
    {
        // Entry 26 is the last of the 27 entries Init creates.
        return _currEffectValueList[26];
    }
    //------------------------------------------------
    //---------------------------
    /// <summary>
    /// 유물 장착상황에 따른 추가된 종별 체력 E.P.
    /// </summary>
    public int GetEffectHP( Defs.SPECIES species , bool isRanger)
    {
        // The total is the sum of a shared entry, a ranged or melee entry, and a species entry. A
        // species not named in the switch adds nothing. Example: a ranged elf adds entries 7, 13
        // and 19.
        int ret = 0;

        ret += _currEffectValueList[7]; // 종족 공통 체력 증가
        if (isRanger)
        {
            ret += _currEffectValueList[13]; // 원딜 종족 체력
        }
        else
        {
            ret += _currEffectValueList[10]; // 근딜 종족 체력
        }
        

        switch (species)
        {
            case Defs.SPECIES.HUMAN:
                ret += _currEffectValueList[16]; 
                break;

            case Defs.SPECIES.ELF:
                ret += _currEffectValueList[19]; 
                break;

            case Defs.SPECIES.ORC:
                ret += _currEffectValueList[22]; 
                break;

            case Defs.SPECIES.UNDEAD:
                ret += _currEffectValueList[25]; 
                break;

        }

        return ret;
    }
    //------------------------------------------------
    /// <summary>
    /// 유물 장착상황에 따른 추가된 종별 공격력 E.P.
    /// </summary>
    public int GetEffectAtk(Defs.SPECIES species, bool isRanger)
    {
        // Uses the same three-part sum as GetEffectHP with its own entries. Example: a melee orc
        // adds entries 5, 8 and 20.
        int ret = 0;
        ret += _currEffectValueList[5];// 종족 공통 공격력 증가
        if (isRanger)
        {
            ret += _currEffectValueList[11]; // 원딜 종족 공격력
        }
        else
        {
            ret += _currEffectValueList[8]; // 근딜 종족 공격력
        }
        

        switch (species)
        {
            case Defs.SPECIES.HUMAN:
                ret += _currEffectValueList[14]; 
                break;

            case Defs.SPECIES.ELF:
                ret += _currEffectValueList[17]; 
                break;

            case Defs.SPECIES.ORC:
                ret += _currEffectValueList[20]; 
                break;

            case Defs.SPECIES.UNDEAD:
                ret += _currEffectValueList[23]; 
                break;

        }

        return ret;
    }
    //------------------------------------------------
    /// <summary>
    /// 유물 장착상황에 따른 추가된 종별 방어력 E.P.
    /// </summary>
    public int GetEffectDef(Defs.SPECIES species, bool isRanger)
    {
        // Uses the same three-part sum with the defense entries. Example: a ranged human adds
        // entries 6, 12 and 15.
        int ret = 0;
        ret += _currEffectValueList[6]; // 종족 공통 방어력 증가
        if (isRanger)
        {
            ret += _currEffectValueList[12]; // 원딜 종족 방어력
        }
        else
        {
            ret += _currEffectValueList[9]; // 근딜 종족 방어력
        }
        

        switch (species)
        {
            case Defs.SPECIES.HUMAN:
                ret += _currEffectValueList[15]; 
                break;

            case Defs.SPECIES.ELF:
                ret += _currEffectValueList[18]; 
                break;

            case Defs.SPECIES.ORC:
                ret += _currEffectValueList[21]; 
                break;

            case Defs.SPECIES.UNDEAD:
                ret += _currEffectValueList[24]; 
                break;

        }

        return ret;
    }
    //------------------------------------------------
    //---------------------------
    private void ClickBuy( int row )
    {
        // Button handler that forwards the row captured when the shop cell was built.
        BuyItem( row );
        return;
    }
    //---------------------------
    private void ClickBuyDia(int row)
    {
        // Shows a diamond confirmation popup. Diamonds are checked when the confirm callback fires
        // and checked again inside BuyItemDia. The row used is the one captured when the cell's
        // listener was added.
        PopupManager.Instance.Show( POPUP.COMMON_DIAMOND
                                    , (uint)Defs.COST_RELIC_DIA
                                    , UIHandlerPopupCommon.TYPE_MESSAGE.BUY_RELIC_BY_DIA
                                    , () =>
                                     {
                                         if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_RELIC_DIA) == false)
                                         {
                                             PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.LACK_DIAMOND);
                                             return;
                                         }

                                
                                         PopupManager.Instance.CloseLastPopup();
                                         BuyItemDia(row);

                                     });

    }
    //------------------------------------------------
    //---------------------------
    public string GetDisplayEffectValue(Defs.RELIC_EFFECT re, int value)
    {
        // Decrease effects are converted by ConvertDisplayDecreasePercent1000 into tenths and
        // printed with one decimal; other effects print as plain integers. Example: a converted
        // value of 125 gives 12 and 5, shown as "12.5".
        switch (re)
        {
            case Defs.RELIC_EFFECT.QUEST_TIME_DECREASE:
            case Defs.RELIC_EFFECT.QUEST_OPEN_DECREASE:
            case Defs.RELIC_EFFECT.QUEST_UPGRADE_COST_DECREASE:
            case Defs.RELIC_EFFECT.SPAWN_TIME_DECREASE:
            case Defs.RELIC_EFFECT.COST_MINION_UPGRADE_DECREASE:
                int pureValue = Formula.ConvertDisplayDecreasePercent1000(value);
                int pureL = pureValue / 10;
                int pureR = pureValue % 10; 

                return string.Format("{0}.{1}", pureL, pureR);

            default:
                return string.Format("{0}", value);
        }
    }


    public void MoveRelicToInven(Defs.GEAR_INDEX equipIndex)
    {
        // Refused when the inventory is already full, because unequipping makes one more relic
        // count as inventory. The relic stays in _items; only the slot changes.
        int invenSize = GetCountOnInven();
        int invenMax = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC);
        // 이동 자체가 불가능 한 경우.
        if (invenSize >= invenMax)
        {
            Debug.Log("인벤 꽉 찼다.");
            PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.TOO_MANY_RELICS);
            return;
        }


        BTGearRelic targetGearRelic = BTLocalUser.Instance._gearRelics[(int)equipIndex];
        targetGearRelic._statusGear = STATUS_GEAR.OPEN;
        // The id is read before the slot is cleared, because the same value is passed to OnUseItem
        // below.
        uint itemId = targetGearRelic._idRelic;
        targetGearRelic._idRelic = 0u;

        Debug.Log("MoveRelicToInven gearIndex:" + equipIndex + " itemId:" + itemId + " gearRelic._statusGear: " + targetGearRelic._statusGear);

        // 마스터 로직 상으로는 변하지 않았음.
        ReloadInvenList();
        ReloadInvenTableV();

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_RELIC);

        OnUseItem( itemId ); 
        ReloadMainTableV();
    }

    //------------------------------------------------
    // 보유 상황, 슬롯 상황에 따라 이동 결과가 달라진다.
    public bool MoveRelicToDeck( uint itemId )
    {
        // The indexer throws for an unknown id. The target slot comes from the relic's table gear
        // index, not from the caller.
        BTItem selectItem = _items[itemId];
        BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(selectItem._index);
        Defs.GEAR_INDEX equipIndex = (Defs.GEAR_INDEX)rp.GearIndex;


        //! 체크

        // 선택 슬롯의 오픈 상태에 따라 이동 처리 등이 변경된다.
        BTGearRelic targetGearRelic = BTLocalUser.Instance._gearRelics[(int)equipIndex];
        
        // Locked. 슬롯이 잠겨있는 상황.
        if ( targetGearRelic._statusGear == STATUS_GEAR.LOCKED )
        {
            Debug.Log("슬롯이 잠여있다");
            PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.RELIC_SLOT_LOCKED);
            return false;

        }
        
        // Any relic already in this slot is replaced. Because the slot no longer holds its id,
        // IsOnDeck now treats it as inventory, with no inventory size check. Only a LOCKED slot
        // refuses.
        targetGearRelic._statusGear = STATUS_GEAR.EQUIPED;
        targetGearRelic._idRelic = selectItem.GetId();

        Debug.Log("MoveRelicToDeck gearIndex:" + equipIndex + " itemId:" + itemId + " index: " + rp.Index);

        // 마스터 로직 상으로는 변하지 않았음.
        ReloadInvenList();
        ReloadInvenTableV();

        BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_RELIC);

        OnUseItem( itemId );

        ReloadMainTableV();
        return true;
    }

    //! 보유 유물 갯수. So, 메인 슬롯 갯수가 아니다.
    public int GetCountOnInven()
    {
        // Calls IsOnDeck for each owned relic, so each count costs one table lookup per relic.
        int invenSize = 0;
        foreach(KeyValuePair<uint,BTItem> kvp in _items)
        {
            if (IsOnDeck(kvp.Value.GetId()) == false)
            {
                invenSize++;
            }
        }

        return invenSize;
    }

    public int GetCount_OpenedRelicSlots()
    {
        // Counts every slot that is not LOCKED, so OPEN and EQUIPED slots both count.
        int slotCountCurrent = 0;
        for ( int i = 0; i < BTLocalUser.Instance._gearRelics.Length; ++i )
        {
            BTGearRelic gear = BTLocalUser.Instance._gearRelics[i];
            if (gear._statusGear == STATUS_GEAR.LOCKED)
            {
                continue;
            }

            slotCountCurrent += 1;
        }

        return slotCountCurrent;
    }
    public void BuySlot(Defs.GEAR_INDEX equipGearIndex)
    {
        // Opens the slot and refreshes the slot UI. No token is spent in this method.
        BTGearRelic targetSlot = BTLocalUser.Instance._gearRelics[(int)equipGearIndex];
        targetSlot._statusGear = STATUS_GEAR.OPEN;

        ReloadMainTableV();
    }

    public bool HasGearEquipAvailable(Defs.GEAR_INDEX gearIndex)
    {

        // True if any owned relic, equipped or not, belongs to this gear slot. Every value in
        // _items is expected to be a BTRelicData, because the cast result is dereferenced.
        foreach (KeyValuePair<uint, BTItem> kvp in _items)
        {
            BTRelicData relicItem = kvp.Value as BTRelicData;
            if (relicItem._gearIndex == gearIndex)
            {
                return true;
            }
        }

        return false;
    }
    //------------------------------------------------
    protected void ResetShopItemList()
    {
        // The list is emptied before the shuffle, so the duplicate check in ShuffleRandomItems
        // only sees entries drawn in this shuffle.
        _shopItemIndexList.Clear();

        ShuffleRandomItems();
    }
    /// <summary>
    /// Sorts by higher rank first and, within a rank, higher reinforce first. Example: rank 3 at +2
    /// comes before rank 3 at +1, which comes before rank 2 at +9. The rank used is the
    /// per-instance value stored in the item.
    /// </summary>
    private int compareUp(uint x, uint y)
    {
        BTItem item_x = _items[x];
        BTItem item_y = _items[y];

        // 해당 레벨이 같음.
        int rank_x = item_x._rank;
        int rank_y = item_y._rank;
        if (rank_x == rank_y)
        {
            int ret_x = item_x._reinforce.GetValue();
            int ret_y = item_y._reinforce.GetValue();
            return ret_y.CompareTo(ret_x);
        }

        // 레벨이 높은 순으로 정렬.
        return rank_y.CompareTo(rank_x);
    }

    /// <summary>
    /// Sorts in the opposite direction: lower rank first and, within a rank, lower reinforce first.
    /// </summary>
    private int compareDown(uint x, uint y)
    {
        BTItem item_x = _items[x];
        BTItem item_y = _items[y];

        // 해당 레벨이 같음.
        int rank_x = item_x._rank;
        int rank_y = item_y._rank;

        if (rank_x == rank_y)
        {
            int rein_x = item_x._reinforce.GetValue();
            int rein_y = item_y._reinforce.GetValue();
            return rein_x.CompareTo(rein_y);
        }
        else
        {
            return rank_x.CompareTo(rank_y);
        }
         
    }

    /// <summary>
    /// Rebuilds the list from _items. List.Sort is not stable, so relics with equal rank and
    /// reinforce may change places between reloads.
    /// </summary>
    public void ReloadInvenList()
    {
        _invenItemList.Clear();
        foreach (KeyValuePair<uint, BTItem> kvp in _items)
        {
            if (IsOnDeck(kvp.Value.GetId()) == false)
            {
                _invenItemList.Add(kvp.Key);
            }
        }

        
        if( _isInvenSortDown )
        {
            _invenItemList.Sort(compareDown);
        }
        else
        {
            _invenItemList.Sort(compareUp);
        }
    }

    public List<BTItem> GetAllItemList()
    {
        // Returns a new list of the item references, so changing the list does not change _items,
        // but changing an item does.
        List<BTItem> ret = new List<BTItem>(_items.Values);
        return ret;
    }

    public List<BTShopItem> GetShopList()
    {
        // Returns the live shop list. A caller that changes it changes what the shop table shows.
        return _shopItemIndexList;
    }

    public double GetShopEndTime()
    {
        // The refresh ticket's end time as kept by the upgrade controller for the ticket token.
        return _upgradeC.GetEndTime((int)_ticketToken);
    }
    /// <summary>
    /// Collects every owned relic with the given table index, equipped or not, sorted by ascending
    /// reinforce, so element 0 is the least reinforced copy.
    /// </summary>
    public List<uint> GetIdsFromIndex(int index)
    {
        _revolutionIdList.Clear();

        foreach (KeyValuePair<uint, BTItem> kvp in _items)
        {
            if (kvp.Value._index == index)
            {
                _revolutionIdList.Add(kvp.Key);
            }
        }

        _revolutionIdList.Sort(compareByReinforce);
        return _revolutionIdList;
    }

    private int compareByReinforce(uint x, uint y)
    {
        //오름차순 강화수치순 정리.
        BTItem item_x = _items[x];
        BTItem item_y = _items[y];

        // 해당 레벨이 같음.
        int rein_x = item_x._reinforce.GetValue();
        int rein_y = item_y._reinforce.GetValue();
        return rein_x.CompareTo(rein_y);
    }
    //------------------------------------------------
    //---------------------------
    public void ClickRefreshToken()
    {
        // With a ticket available, one ticket is spent and the shop refreshes. Otherwise the
        // diamond price is 100 times the remaining hours rounded to tenths, with a minimum of 20.
        // Example: 1800 s gives 50; 600 s gives 0.17 hours, which rounds to 0.2 and gives 20.
        if (BTLocalUser.Instance.IsFullToken(_ticketToken, 1) == false)
        {
            // 기본가격 
            int costDia = 100;
            float remain = (float)_upgradeC.GetRemainTime((int)_ticketToken);
            float divide = remain / 3600.0f;
            divide *= 10;
            int roundHour = Mathf.RoundToInt(divide);
            costDia = (int)(costDia  * (roundHour * 0.1f));
            costDia = Mathf.Max(20, costDia);


            PopupManager.Instance.Show( POPUP.COMMON_DIAMOND
                                    , (uint)costDia
                                    , UIHandlerPopupCommon.TYPE_MESSAGE.REFRESH_RELIC
										, () =>
										{
                                            // The lambda captures costDia, so the amount checked
                                            // and spent equals the price shown. Shop refresh
                                            // happens before the diamonds are spent and the popup
                                            // closes.
                                            if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, costDia) == false)
                                            {
                                                PopupManager.Instance.Show(POPUP.COMMON, 0u, UIHandlerPopupCommon.TYPE_MESSAGE.LACK_DIAMOND);
                                                return;
                                            }
                                            RefreshToken();
                                            BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(costDia));
                                            PopupManager.Instance.CloseLastPopup();

                                            UnityEngine.Analytics.Analytics.CustomEvent("UseDia", new Dictionary<string, object> { { "num_dia", costDia }, { "timing", "refresh_shop_relic" } });

                                        });
            return;
        }

        // 충전상태에서는 그냥 토큰 감소 및 리프레시.
        BTLocalUser.Instance.SpendToken(_ticketToken, new BTDouble(1));
        RefreshToken();

    }
    //------------------------------------------------
    public void RefreshToken()
    {
        // While the ticket is not full, any running timer is cleared and restarted at a full 3600
        // seconds, so a paid refresh also restarts the countdown from one hour.
        if (BTLocalUser.Instance.IsFullToken(_ticketToken, 1) == false)
        {
            if (_upgradeC.IsExist((int)_ticketToken))
            {
                _upgradeC.ForceClear((int)_ticketToken);
            }
            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, 3600d, false);
        }

        ResetShopItemList();
        ReloadShopTableV();
        BTLocalUser.Instance.SaveMB();
    }
    //---------------------------
    private void HandleShowResult_RefreshShop(UnityEngine.Advertisements.ShowResult result)
    {
        // A failed result shows the no-ad popup. After the switch, RefreshToken runs whatever the
        // result.
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                // Do not reward the user for skipping the ad.
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                PopupManager.Instance.Show( POPUP.NO_AD, 0u, UIHandlerPopupNoAd.TYPE_TIMING_SHOP_REFRESH);
                break;
        }

        RefreshToken();
    }

    /// <summary>
    /// 어빌리티에서 Cancel시에도 호출된다.
    /// </summary>
    public void ClickGotoInven()
    {
        // Rebuilds the inventory list before redrawing, because moves and purchases made while the
        // inventory was hidden are not yet in _invenItemList.
        ReloadInvenList();
        ReloadInvenTableV();
    }
    /// <summary>
    /// 어빌리티에서 Cancel시에는 호출되지 않는다.
    /// </summary>
    public void ClickGotoSub()
    {
        ReloadShopTableV();
    }
    //------------------------------------------------
    public bool CheckNewID( uint newID )
    {
        // True when no owned relic uses this id. AddNewItem loops on it until a free id is found.
        if (_items.ContainsKey(newID))
        {
            return false;
        }
        return true;
    }

    //------------------------------------------------

    public void ClickChangeSortUpDown()
    {
        // Flips the direction and re-sorts at once, then tells the top menu the new direction.
        _isInvenSortDown = !_isInvenSortDown;

        ReloadInvenList();
        ReloadInvenTableV();

        _topMenu.SortUpDown(_isInvenSortDown);
    }
    //------------------------------------------------
    public void ClickGotoMain()
    {
        ReloadMainTableV();
    }
    //------------------------------------------------
    public void ResetRevolution(uint id)
    {
        // Sets the target, then for each of the five material slots in the revolution table picks
        // the least reinforced owned copy, skipping -1. GetData returns null for an unknown id and
        // the next line dereferences it.
        _revolutionData._targetId = id;
        BTItem item = GetData(id);
        BT_DB.RevParam revInfo = BTDataManager.Instance.GetRevolutionRelicInfo(item._index);
        if (revInfo != null)
        {
            for (int i = 0; i < 5; ++i)
            {
                int takeIndex = -1;
                if (i == 0)
                {
                    takeIndex = revInfo.Material0;
                }
                else if (i == 1)
                {
                    takeIndex = revInfo.Material1;
                }
                else if (i == 2)
                {
                    takeIndex = revInfo.Material2;
                }
                else if (i == 3)
                {
                    takeIndex = revInfo.Material3;
                }
                else if (i == 4)
                {
                    takeIndex = revInfo.Material4;
                }

                if (takeIndex != -1)
                {
                    // idList is the shared buffer, but element 0 is read before the next
                    // GetIdsFromIndex call refills it.
                    List<uint> idList = GetIdsFromIndex(takeIndex);
                    if (idList.Count > 0)
                    {
                        AddRevMaterial(takeIndex, idList[0]);
                    }
                }
            }
        }

        // Medals are recomputed from the target and all chosen materials.
        CalcRevMedals();
    }
    //------------------------------------------------
    public void CalcRevMedals()
    {
        // Medals are cleared first, then the target's total spend (base plus every upgrade, as in
        // SellItem) is added under its own token.
        _revolutionData.ClearMedal();
        //! 우선 혁명대상 유물의 메달량.
        uint id = _revolutionData._targetId;

        BTItem item = GetData(id);

        BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(item._index);
        BTDouble cost       = new BTDouble(rp.CostF, rp.CostJ);
        BTDouble totalCost  = new BTDouble(rp.CostF, rp.CostJ);
        BTDouble upCost     = new BTDouble(rp.CostupF, rp.CostupJ);
        BTDouble totalUpCost = new BTDouble(rp.CostupF, rp.CostupJ);

        for (int i = 0; i < item._reinforce.GetValue(); ++i)
        {
            totalUpCost.Multiple(i);
            totalCost.Add(totalUpCost);
            totalCost.Add(cost);
            totalUpCost.AssignNumer(upCost);
        }

        TOKEN token = (TOKEN)rp.Token;
        _revolutionData.AddMedals(token, totalCost);

        Dictionary<int, uint> materials = _revolutionData.GetMaterials();
        foreach (KeyValuePair<int, uint> kvp in materials)
        {
            uint mId = kvp.Value;
            BTItem mItem = GetData(mId);

            BT_DB.RelicParam mRelp = BTDataManager.Instance.GetRelicInfo(mItem._index);
            BTDouble mCost = new BTDouble(mRelp.CostF, mRelp.CostJ);
            BTDouble mTotalCost = new BTDouble(mRelp.CostF, mRelp.CostJ);
            BTDouble mUpCost = new BTDouble(mRelp.CostupF, mRelp.CostupJ);
            BTDouble mTotalUpCost = new BTDouble(rp.CostupF, rp.CostupJ);

            for (int i = 0; i < mItem._reinforce.GetValue(); ++i)
            {
                mTotalUpCost.Multiple(i);
                mTotalCost.Add(mTotalUpCost);
                mTotalCost.Add(mCost);
                mTotalUpCost.AssignNumer(mUpCost);
            }

            // Each material adds its own accumulated spend under its own table token, so medals
            // can span several token types.
            TOKEN mToken = (TOKEN)mRelp.Token;
            _revolutionData.AddMedals(mToken, mTotalCost);
        }
    }

    //------------------------------------------------
    public void ClearMaterial()
    {
        _revolutionData.Clear();
    }
    //------------------------------------------------
    public void AddRevMaterial(int index, uint id)
    {
        _revolutionData.AddRevMaterial(index, id);
    }
    //------------------------------------------------
    public void ChangeRevMaterial(int index, uint id)
    {
        _revolutionData.ChangeRevMaterial(index, id);
    }
    
    //------------------------------------------------
    public void AddMedals(TOKEN token, BTDouble medal)
    {
        _revolutionData.AddMedals(token, medal);
    }
    //------------------------------------------------
    public uint GetRevolutionTargetId()
    {
        return _revolutionData._targetId;
    }
    //------------------------------------------------
    public uint GetRevMaterialIdFromIndex(int index)
    {
        return _revolutionData.GetRevMaterialIdFromIndex(index);
    }
    //------------------------------------------------
    public BTRevolutionData GetRevolutionData()
    {
        return _revolutionData;
    }
    //------------------------------------------------
    public void Revolution()
    {
        //! 마스터 유물 아이템    <= 자동장착. 인벤엣 제거..           
        BTItem item = GetData(_revolutionData._targetId);
        // revInfo is read now because the target relic is removed from _items before the new relic
        // index is needed.
        BT_DB.RevParam revInfo = BTDataManager.Instance.GetRevolutionRelicInfo(item._index);


        Dictionary<int, uint> materials = _revolutionData.GetMaterials();
        // Materials sitting in their slots are unequipped first, so no slot keeps an id that is
        // about to be removed.
        foreach(KeyValuePair<int, uint> kvp in materials)
        {
            uint uid = kvp.Value;
            BTItem rItem = GetData(uid);
            BT_DB.RelicParam rp = BTDataManager.Instance.GetRelicInfo(rItem._index);
            BTGearRelic gearRelic = BTLocalUser.Instance._gearRelics[rp.GearIndex];
            if( gearRelic._statusGear  == STATUS_GEAR.EQUIPED && gearRelic._idRelic == uid)
            {
                gearRelic._statusGear = STATUS_GEAR.OPEN;
                gearRelic._idRelic    = 0u;
                Debug.Log("Revolution Empty Material gearIndex:" + rp.GearIndex + " itemId:" + uid + " index: " + rp.Index);
            }
        }

        bool isSetEquip = false;
        int gearIndex = -1;

        uint uidMy = _revolutionData._targetId;
        BTItem itemMy = GetData(uidMy);
        BT_DB.RelicParam rpMy = BTDataManager.Instance.GetRelicInfo(itemMy._index);
        BTGearRelic gearRelicMy = BTLocalUser.Instance._gearRelics[rpMy.GearIndex];
        // If the target was equipped, its slot number is remembered and the slot emptied, so the
        // new relic can take the same slot afterwards.
        if (gearRelicMy._statusGear == STATUS_GEAR.EQUIPED && gearRelicMy._idRelic == uidMy)
        {
            isSetEquip = true;
            gearIndex = rpMy.GearIndex;

            //! 착용 중이었다면 예외 처리.
            gearRelicMy._statusGear = STATUS_GEAR.OPEN;
            gearRelicMy._idRelic = 0u;
           Debug.Log("Revolution Empty Original Material gearIndex:" + rpMy.GearIndex + " itemId:" + uidMy + " index: " + rpMy.Index);
        }


        //! 메달들도 붙는다.
        //! 재료들도 삭제.
        foreach (KeyValuePair<int, uint> kvp in materials)
        {
            // All materials and then the target are removed from _items. RemoveItem ignores ids
            // that are already gone.
            uint uid = kvp.Value;
            RemoveItem(uid);
        }

        RemoveItem(_revolutionData._targetId);



        // Totals read under keys 9 to 13 are credited in that order to MATERIAL_0 through
        // MATERIAL_4.
        BTDouble toke9 = _revolutionData.GetTotalMedals(9);
        BTDouble toke10 = _revolutionData.GetTotalMedals(10);
        BTDouble toke11 = _revolutionData.GetTotalMedals(11);
        BTDouble toke12 = _revolutionData.GetTotalMedals(12);
        BTDouble toke13 = _revolutionData.GetTotalMedals(13);

        BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_0, toke9);
        BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_1, toke10);
        BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_2, toke11);
        BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_3, toke12);
        BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_4, toke13);

        int newRelicIndex = revInfo.RevIndex;
        // The new relic comes from the table's RevIndex at reinforce 0. The revolution data is not
        // cleared here.
        uint newRelicUid = AddNewItem(newRelicIndex);

        if (isSetEquip)
        {
            BTGearRelic gr = BTLocalUser.Instance._gearRelics[gearIndex];
            gr._statusGear = STATUS_GEAR.EQUIPED;
            gr._idRelic = newRelicUid;
        }

        

        Debug.Log("Revolution !!!");

        //! 유물 처리 후 계산 효과.
        BTGameController.Instance.m_relicC.CalcAllEffects();


        // Refreshes the slot UI, the inventory list and the inventory table in that order, because
        // the table draws from the rebuilt list.
        ReloadMainTableV();
        ReloadInvenList();
        ReloadInvenTableV();
    }
    //------------------------------------------------
    public bool HasRelicIndex( int rIndex)
    {
        // True if any owned relic, equipped or not, has this table index.
        foreach (KeyValuePair<uint, BTItem> kvp in _items)
        {
            if (kvp.Value._index == rIndex)
            {
                return true;
            }
        }

        return false;
    }
    //------------------------------------------------
    public bool IsAbusingRelics()
    {
        // Flags any owned relic with reinforce above 20, the cap that UpgradeItem enforces.
        foreach (KeyValuePair<uint, BTItem> kvp in _items)
        {
            if (kvp.Value._reinforce.GetValue() > 20)
            {
                return true;
            }
        }

        return false;
    }
    //------------------------------------------------
    // optional
    public void CompleteMethod( int index )
    {
        // Reports -1 under key 1000 + index, adds one ticket, and restarts the one-hour countdown
        // only if the ticket is still not full.
        BTValueChangeDetector.Instance.Detect_Value_Int(1000 + index, -1);

        BTLocalUser.Instance.AddToken(_ticketToken, "1");
        if (BTLocalUser.Instance.IsFullToken(_ticketToken, 1) == false)
        {
            // 다시 스타트.
            _upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, 3600d, false);
        }
    }
   //------------------------------------------------
    // optional
    public void UpdateMethod( int index )
    {
        // Remaining seconds are cut to an int and reported under the same 1000 + index key that
        // CompleteMethod uses.
        int remain = (int)_upgradeC.GetRemainTime(index);

        BTValueChangeDetector.Instance.Detect_Value_Int((1000 + index), remain);
    }


    //---------------------------
    // Tacticsoft.ITableViewDataSource
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        int numberOfRows = 0;
        if (tableView == m_shopTableV)
        {
            // The shop shows one row per shop list entry, so the diamond entry adds a row when
            // present.
            return _shopItemIndexList.Count;
        }
        else
        {
            // 인벤 = ( whole id list ) - ( equip id list )
            int invenSize = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC);

            foreach (KeyValuePair<uint, BTItem> kvp in _items)
            {
                if (IsOnDeck(kvp.Value.GetId()) == false)
                {
                    numberOfRows += 1;
                }
            }
            
            // 상점은 결국엔 리스트 갯수로 인해 뿌리는 갯수가 달라진다.
            int lineCount = (invenSize + NUM_PARTS - 1) / NUM_PARTS;
            return lineCount;
        }
    } // GetNumberOfRowsForTableView

    //---------------------------
    // Tacticsoft.ITableViewDataSource
    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        // Every row has the same height, derived from the screen width.
        return Screen.width / 6.1f;
    }

    //---------------------------
    // Tacticsoft.ITableViewDataSource
    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        if (tableView == m_shopTableV)
        {
            BTShopItem shopItem = _shopItemIndexList[ row ];
            int index = shopItem._index;
            // A reusable cell is taken from the table when one is available, otherwise a new one
            // is created from the prefab.
            CellRelic cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellRelic;
            if (cell == null)
            {
                cell = (CellRelic)Instantiate(m_cellPrefab);
            }

            cell.ResetNoEffect(index, shopItem._type);

            // Listeners are removed before adding new ones, so a reused cell does not also fire
            // handlers bound to an earlier row. Each lambda captures this row.
            cell._btnUpgrade.onClick.RemoveAllListeners();
            cell._btnBuy.onClick.RemoveAllListeners();
            cell._btnBuy.onClick.AddListener(() => { this.ClickBuy(row); });
            
            cell._btnBuyDia.onClick.RemoveAllListeners();
            cell._btnBuyDia.onClick.AddListener(() => { this.ClickBuyDia(row); });


            return cell;
        }
        else
        {
            CellRelicInven cell = tableView.GetReusableCell(m_cellInvenPrefab.reuseIdentifier) as CellRelicInven;
            if (cell == null)
            {
                cell = (CellRelicInven)Instantiate(m_cellInvenPrefab);
            }
            for (int pn = 0; pn < NUM_PARTS; ++pn)
            {
                // 두개의 파츠(왼쪽, 오른쪽)에 대해서
                CellPartRelicInven part = cell._parts[pn];
                // 인벤의 리스트 인덱스는 
                int listIndex = pn + row * NUM_PARTS;
                if (listIndex < _invenItemList.Count)
                {

                    uint uid = _invenItemList[listIndex];
                    BTItem item = _items[uid];
                    BTRelicData relicData = item as BTRelicData;

                    part.SetItem(relicData);
                }
                else
                {
                    part.Clear();
                }

            }
            return cell;
        }
    } //GetCellForRowInTableView

    //---------------------------
    // Tacticsoft.ITableViewDataSource
    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
        // Only logs the change; no cell or list state depends on visibility here.
        Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
    }

}
