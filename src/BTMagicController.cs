/*
 * Runs the magic screen and the in-battle magic buttons. Magic data loaded from BTLocalUser fills
 * a table view, one row per magic, and up to three deck slot buttons whose layout and on/off state
 * RefreshDisplay rebuilds after any deck, unlock or load change. Pressing a magic instantiates its
 * prefab once, caches it by index, starts its cooldown in BTDegreeController and runs it on the
 * hero; enemy magics use a separate cache. Diamond and honor spending is checked with IsFullToken
 * before any change. Init must run before the other methods, since it creates the timer, pools and
 * data list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Tacticsoft;
using BT;
using UnityEngine.UI;

public class BTMagicController : MonoBehaviour, ITableViewDataSource {
    public TableViewCell m_cellPrefab;
    public TableView m_tableView;
    public BtnMagic[] _magicButtons;
    public TopMenuMagic _topMenu;

    /// <summary>
    /// Lookups by magic index treat each entry's _index as its position in this list, so the two
    /// must match.
    /// </summary>
    private List<BTMagicData> _magicDataList;
    private int _unlockMagicIndex;
    private bool _isStarted;

    private BTDegreeController _degreeC;
    private BTTimerController m_timerC;

    /// <summary>
    /// 마법
    /// </summary>
    private Dictionary<int, IMagicCaller> _magicPool;
    /// <summary>
    /// 적이 사용하는 마법
    /// </summary>
    private Dictionary<int, IMagicCaller> _enemyMagicPool;

    /// <summary>
    /// OnEnable can run before Init; the flag keeps ReloadData from running before the data source
    /// is set.
    /// </summary>
    private void OnEnable() {
        if (_isStarted == false)
            return;
        m_tableView.ReloadData();
    }

    public void Init() {
        var tmp = new GameObject("TimerController");
        tmp.transform.parent = transform;
        m_timerC = tmp.AddComponent<BTTimerController>();

        _degreeC = GetComponent<BTDegreeController>();
        _degreeC.Init(false);
        _magicPool = new Dictionary<int, IMagicCaller>();
        _enemyMagicPool = new Dictionary<int, IMagicCaller>();

        // Setup the cells for the TableView
        m_tableView.dataSource = this;
        _isStarted = true;

        _magicDataList = new List<BTMagicData>();

        BTLocalUser.Instance.RegistDisplayToken(TOKEN.HONOR, gameObject);
        BTLocalUser.Instance.RegistDisplayToken(TOKEN.DIAMOND, gameObject);

        Reset();
    }

    public void ClearMagics() {
        // Only the cached references are dropped; the next press of a magic instantiates its
        // prefab again.
        _magicPool.Clear();
        _enemyMagicPool.Clear();
    }

    public void ChangedTokenNum(BTDouble num) {
        if (m_tableView.gameObject.activeInHierarchy == false)
            return;

        UnityEngine.SocialPlatforms.Range visibleRange = m_tableView.visibleRowRange;
        // Only rows currently on screen are refreshed, from visibleRange.from up to from + count -
        // 1.
        for (int i = visibleRange.from; i < visibleRange.from + visibleRange.count; i += 1) {
            TableViewCell cell = m_tableView.GetCellAtRow(i);
            if (cell != null) {
                var questElement = (cell as CellMagic);
                questElement.ResetDisplay();
            }
        }
    }

    public void Reset() {
        _magicDataList.Clear();

        List<BTMagicData> magicDatas = BTLocalUser.Instance.GetLoadedMagicData();
        foreach (var v in magicDatas) {
            _magicDataList.Add(v);
        }

        _unlockMagicIndex = BTLocalUser.Instance.GetLoadedUnlockMagicIndex();
        RefreshDisplay();
    }

    private void RefreshDisplay() {
        // 덱 정보 확인
        Dictionary<int, int> deckIndexs = new Dictionary<int, int>();
        // A saved remaining time above zero restarts a cooldown of that many seconds, keyed by
        // list position, unless one is already running.
        for (int i = 0; i < _magicDataList.Count; i += 1) {
            var mData = _magicDataList[i];

            // 남은 시간 초기화
            if (mData._time > 0 && _degreeC.IsExist(i) == false) {
                float time = mData._time;
                _degreeC.StartUpgradeWithDuration(i, (double)time);
            }

            if (mData._deckNum >= 0) {
                // Maps deck slot to magic index; Dictionary.Add throws if two entries claim the
                // same slot.
                deckIndexs.Add(mData._deckNum, mData._index);
            }
        }

        Vector2[] anchorMins = new Vector2[3];
        Vector2[] anchorMaxs = new Vector2[3];
        // Visible buttons are packed to the right: one deck entry takes the right third, two take
        // the middle and right thirds, three fill the bar.
        if (deckIndexs.Count == 1) {
            anchorMins[0] = new Vector2(0.66f, 0f);
            anchorMaxs[0] = new Vector2(1f, 1f);
        } else if (deckIndexs.Count == 2) {
            anchorMins[0] = new Vector2(0.33f, 0f);
            anchorMaxs[0] = new Vector2(0.66f, 1f);
            anchorMins[1] = new Vector2(0.66f, 0f);
            anchorMaxs[1] = new Vector2(1f, 1f);
        } else if (deckIndexs.Count == 3) {
            anchorMins[0] = new Vector2(0f, 0f);
            anchorMaxs[0] = new Vector2(0.33f, 1f);
            anchorMins[1] = new Vector2(0.33f, 0f);
            anchorMaxs[1] = new Vector2(0.66f, 1f);
            anchorMins[2] = new Vector2(0.66f, 0f);
            anchorMaxs[2] = new Vector2(1f, 1f);
        }

        int count = 0;
        // count advances only for filled slots, so with slots 0 and 2 filled, slot 0 gets the
        // middle third and slot 2 the right third; empty slots are hidden.
        for (int i = 0; i < 3; i += 1) {
            if (deckIndexs.ContainsKey(i) == true) {
                _magicButtons[i].gameObject.SetActive(true);
                var tmpRect = _magicButtons[i].gameObject.GetComponent<RectTransform>();
                tmpRect.anchorMin = anchorMins[count];
                tmpRect.anchorMax = anchorMaxs[count];
                int magicIndex = deckIndexs[i];
                _magicButtons[i].Init(magicIndex);

                var magicData = _magicDataList[magicIndex];
                // A button stays off while its cooldown runs; otherwise it is on and any leftover
                // saved time is cleared.
                if (_degreeC.IsUpgrading(magicIndex) == true) {
                    _magicButtons[i].SetOn(false);
                } else {
                    _magicButtons[i].SetOn(true);
                    if (magicData._time != 0) {
                        magicData._time = 0;
                    }
                }
                count++;
            } else {
                _magicButtons[i].gameObject.SetActive(false);
            }
        }
        _topMenu.Reset(_unlockMagicIndex, deckIndexs);
    }

    public void SelectMagicSlot(int magicIndex, int slotNum) {
        // Every entry with a matching _index is assigned the slot, then the whole deck layout is
        // rebuilt.
        for (int i = 0; i < _magicDataList.Count; i += 1) {
            var mData = _magicDataList[i];
            if (mData._index == magicIndex) {
                mData.SetDeck(slotNum);
            }
        }
        RefreshDisplay();
    }

    public void ReleaseMagicSlot(int magicIndex) {
        // Releasing costs 10 diamonds; with fewer the call returns without changing the deck.
        if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, 10) == false)
            return;

        for (int i = 0; i < _magicDataList.Count; i += 1) {
            var mData = _magicDataList[i];
            if (mData._index == magicIndex) {
                mData.SetDeckOff();
            }
        }
        // Diamonds are spent only after the deck change, then the layout is rebuilt and the spend
        // is logged as an analytics event.
        BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(10));
        RefreshDisplay();
        Analytics.CustomEvent("UseDia", new Dictionary<string, object> {
            { "num_dia", 10},
            { "timing", "release_magic" }
        });
    }

    public void UnlockMagicSlot() {
        if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, 500) == false)
            return;

        // Each purchase for 500 diamonds raises the unlock index by one, which the top menu
        // receives on the refresh below.
        _unlockMagicIndex += 1;
        BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(500));

        RefreshDisplay();
        Analytics.CustomEvent("UseDia", new Dictionary<string, object> {
            { "num_dia", 500},
            { "timing", "buy_magic_slot" }
        });
    }

    public List<BTMagicData> GetAllMagicDatas() {
        return _magicDataList;
    }

    public BTMagicData GetMagicData(int magicIndex) {
        return _magicDataList[magicIndex];
    }

    public int GetUnlocakMagicIndex() {
        return _unlockMagicIndex;
    }

    public void ClickMagicButton(int index) {
        if (_magicPool.ContainsKey(index) == false) {
            // The prefab is loaded by path magics/magic_{index} on first use only; InitInfo runs
            // once, and later presses reuse the cached caller.
            var magic = Instantiate(Resources.Load(string.Format("magics/magic_{0}", index))) as GameObject;
            magic.transform.parent = BTGameController.Instance.m_allObjects.transform;
            magic.transform.localPosition = Vector3.zero;
            IMagicCaller ms = magic.GetComponent<IMagicCaller>();
            ms.InitInfo();
            _magicPool.Add(index, ms);
        }

        IMagicCaller caller = _magicPool[index];
        BTMagicData magicData = _magicDataList[index];
        int lev = magicData._level;
        int p1;
        int p2;
        int p3;
        // p1 to p3 are the level's parameters from the data manager; they also feed the cooldown
        // below.
        BTDataManager.Instance.GetParamFromLev(index, lev, out p1, out p2, out p3);

        // Magic 7 uses p2 as its cooldown in seconds and magic 8 uses p1; every other magic waits
        // 90 seconds.
        if (index == 7) {
            float tmp = p2;
            _degreeC.StartUpgradeWithDuration(index, tmp);
        } else if (index == 8) {
            float tmp = p1;
            _degreeC.StartUpgradeWithDuration(index, tmp);
        } else {
            _degreeC.StartUpgradeWithDuration(index, 90);
        }

        // The cooldown is started before the magic runs, and the effect popup is shown last.
        caller.Run(BTGameController.Instance.GetHero(), p1, p2, p3);

        PopupManager.Instance.Show(POPUP.FX_MAGIC, 0, index);
    }

    public void RunEnemyMagic(int index, int lev) {
        // Enemy magics have their own cache, so the same index used by the player and the enemy
        // gets separate instances.
        if (_enemyMagicPool.ContainsKey(index) == false) {
            var magic = Instantiate(Resources.Load(string.Format("magics/magic_{0}", index))) as GameObject;
            magic.transform.parent = BTGameController.Instance.m_allObjects.transform;
            magic.transform.localPosition = Vector3.zero;
            IMagicCaller ms = magic.GetComponent<IMagicCaller>();
            ms.InitInfo();
            _enemyMagicPool.Add(index, ms);
        }

        IMagicCaller caller = _enemyMagicPool[index];
        int mlev = lev;
        int p2;
        int p3;
        int p4;
        BTDataManager.Instance.GetParamFromLev(index, mlev, out p2, out p3, out p4);
        // Runs on the enemy hero at the given level, without a cooldown or popup.
        caller.Run(BTGameController.Instance.GetEnemyHero(), p2, p3, p4);
    }

    public int GetMagicLevel(int index) {
        var magicData = _magicDataList[index];
        return magicData._level;
    }

    public bool IsOpened(int index) {
        var magicData = _magicDataList[index];
        return magicData._isOpened;
    }

    public bool IsOnDeck(int index) {
        var magicData = _magicDataList[index];
        // A negative _deckNum means the magic is off the deck; 0 and above is its slot.
        return magicData._deckNum >= 0 ? true : false;
    }

    public bool IsAbusingMagicLevel() {
        for (int i = 0; i < _magicDataList.Count; i += 1) {
            var magicData = _magicDataList[i];
            // True as soon as any magic is at level 10 or higher, a level ClickLeveUp never raises
            // a magic to.
            if (magicData._level >= 10)
                return true;
        }
        return false;
    }

    public void CompleteMethod(int index) {
        var magicData = _magicDataList[index];
        // Clears the saved time and turns on every button showing this magic.
        magicData._time = 0;

        for (int i = 0; i < _magicButtons.Length; i += 1) {
            var mButton = _magicButtons[i];
            if (index == mButton.GetIndex()) {
                mButton.SetOn(true);
            }
        }
    }

    public void UpdateMethod(int index) {
        var magicData = _magicDataList[index];
        // The remaining time is truncated to whole seconds, so 12.8 becomes 12, and saved so
        // RefreshDisplay can restore it.
        magicData._time = (int)_degreeC.GetRemainTime(index);

        for (int i = 0; i < _magicButtons.Length; i += 1) {
            var mButton = _magicButtons[i];
            if (index == mButton.GetIndex()) {

                // set timer
                float p = _degreeC.GetPercentTime(index);
                mButton.SetTimer(magicData._time, p);
            }
        }
    }

    public int GetDegreeTime(int index) {
        if (_degreeC.IsExist(index) == true) {
            // Returns 0 when no cooldown exists for the index, otherwise the remaining time
            // truncated to an int.
            return (int)_degreeC.GetRemainTime(index);
        }
        return 0;
    }

    #region table views
    public int GetNumberOfRowsForTableView(TableView tableView) {
        return _magicDataList.Count;
    }

    /// <summary>
    /// Row height follows screen width: a 1080-pixel-wide screen gives about 177 pixels.
    /// </summary>
    public float GetHeightForRowInTableView(TableView tableView, int row) {
        // 9 : 16 - it's cells height
        return Screen.width / 6.1f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row) {
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellMagic;
        if (cell == null) {
            cell = (CellMagic)Instantiate(m_cellPrefab);
        }

        var magicD = _magicDataList[row];
        cell.Reset(magicD);

        // Listeners are removed first because a reused cell would otherwise keep the handlers of
        // the row it showed before.
        cell._btnUpgrade.onClick.RemoveAllListeners();
        // The closure captures this row's _index, which ClickLeveUp and ClickOpen use as a list
        // position.
        cell._btnUpgrade.onClick.AddListener(() => {
            ClickLeveUp(magicD._index);
        });
        cell._btnOpen.onClick.RemoveAllListeners();
        cell._btnOpen.onClick.AddListener(() => {
            ClickOpen(magicD._index);
        });

        return cell;
    }

    public void TableViewCellVisibilityChanged(int row, bool isVisible) {
        Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));

        if (isVisible == true) {
            QuestElement element = (QuestElement)m_tableView.GetCellAtRow(row);
            element.NotifyBecameVisible();
        }
    }
    #endregion

    #region onclick
    private void ClickOpen(int index) {
        var magicParam = BTDataManager.Instance.GetMagicInfo(index);

        // The diamond popup shows the open cost; the balance is checked only when the user
        // confirms, and a short balance shows the common popup instead.
        PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, (uint)magicParam.OpenCost, (int)CommonPicker.POPUP_TYPE.MAGIC, () => {
            if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, magicParam.OpenCost) == false) {
                PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
                return;
            }
            // Opening happens before spending, then the popup closes and the spend is logged.
            var magicData = _magicDataList[index];
            magicData.Open();
            BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(magicParam.OpenCost));
            PopupManager.Instance.CloseLastPopup();

            Analytics.CustomEvent("UseDia", new Dictionary<string, object> {
                { "num_dia", magicParam.OpenCost},
                { "timing", string.Format("open_magic_{0}", index) }
            });
        });
    }

    private void ClickLeveUp(int index) {
        BT_DB.MagicParam magicParam = BTDataManager.Instance.GetMagicInfo(index);

        BTMagicData magicData = _magicDataList[index];
        int lev = magicData._level;

        // Level-up stops below 10: at level 9 the next level would be 10, so the call returns.
        if ((lev + 1) >= 10)
            return;

        // Honor cost grows linearly with level, for example CostStart 100 and CostUnit 50 at level
        // 3 give 100 + 150 = 250.
        int cost = magicParam.CostStart + magicParam.CostUnit * lev;
        if (BTLocalUser.Instance.IsFullToken(TOKEN.HONOR, cost) == false)
            return;

        magicData.LevelUp();
        BTLocalUser.Instance.SpendToken(TOKEN.HONOR, new BTDouble(cost));
        // The user data is saved right after spending; the upgrade effect plays only when the
        // table is active and the row has a cell.
        BTLocalUser.Instance.SaveMB();

        if (m_tableView.gameObject.activeInHierarchy == true) {
            TableViewCell cell = m_tableView.GetCellAtRow(index);
            if (cell != null) {
                var questElement = (cell as CellMagic);
                questElement.FxUpgrade();
            }
        }
    }
    #endregion

    #region timer
    public void Start_Timer(GameObject target, string func, float dur, bool isRepeat = false, object obj = null) {
        // Timer calls go to the BTTimerController child created in Init.
        m_timerC.Start_Timer(target, func, dur, isRepeat, obj);
    }

    public void Stop_TimerAll() {
        m_timerC.Stop_TimerAll();
    }

    public void Stop_TimerAll(GameObject target) {
        m_timerC.Stop_TimerAll(target);
    }

    public void Stop_Timer(GameObject target, string func, object obj = null) {
        m_timerC.Stop_Timer(target, func, obj);
    }
    #endregion
}
