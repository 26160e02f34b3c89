/*
 * Holds the player's whole game state in memory as a persistent Unity singleton and mirrors
 * currency and level changes to registered UI objects. The first access to Instance creates the
 * object. It then runs InitAll, which allocates the fixed-size arrays and lists, loads a save
 * through LoadMB, and falls back to ResetUser's starting data when nothing loads. Token and
 * sub-token changes go through Add/Spend methods that push the new value by SendMessage to every
 * active registered GameObject. Tapjoy handlers are attached on resume and detached on pause, so a
 * positive Tapjoy balance is spent and credited as diamonds. SaveMB writes the data through
 * SAVELOAD_1 unless saving has been disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using GoogleMobileAds.Api;
using TapjoyUnity;

public class BTLocalUser : MonoBehaviour
{
    /// <summary>
    /// Minimum seconds between two handled Escape presses, measured with elapsedTimeKey in Update.
    /// </summary>
    private const float DELAY_KEY_PRESS = 0.3f;

    //유저데이타
    private BTDouble[] _tokens = null;
    /// <summary>
    /// Indexed by casting SUB_TOKEN; InitAll sizes it to 3, and GetSize turns each entry into a
    /// capacity.
    /// </summary>
    private int[] _subTokens = null;

    /// <summary>
    /// One list of display GameObjects per TOKEN index. InitAll creates 14 lists to match the 14
    /// _tokens, and _displayLevelGO gets one list per sub-token in the same way.
    /// </summary>
    private List<List<GameObject>> _displayTokenGO;

    //UI용 데이타
    private List<List<GameObject>> _displayLevelGO;

    /// <summary>
    /// Ticket end times in Unix seconds, indexed like _tokens by casting TOKEN. ResetUser sets
    /// entries 5 to 8 relative to the current time.
    /// </summary>
    private double[] _loadedEndTimeTickets = null;
    private List<FB_BT_SAVE.FBQuestInfo> _loadedQuestInfo = null;
    private int _loadedAutoQuestNextIndex;
    private double _loadedQuestLastTime;
    private List<BTMinionData> _loadedMinionList = null;
    private List<BTShopItem> _loadedShopMinionList = null;
    private List<FB_BT_SAVE.FBRelicInfo> _loadedRelicList = null;
    private List<BTShopItem> _loadedShopRelicList = null;
    private List<BTMagicData> _loadedMagicList = null;
    private int _loadedUnlockMagicIndex;
    private List<BTDungeonInfo> _loadedDungeonInfo = null;
    private double _loadedSearchDungeonTime;
    private double _loadedTimeAttendReward;

    /// <summary>
    /// Ten equipment slots filled by ResetUser or AssignGearRelic. The slot index is used directly,
    /// so callers must stay within 0 to 9.
    /// </summary>
    public BTGearRelic[] _gearRelics = null; //9 + 1


    ////////////////////////////////////////////////////////
    private string _platformID;
    private string _id;
    private string _name;
    private BTSafeInt _currentFloor;
    private int _currentMaxFloor;
    private bool _temporarilyPvpVictory = false;

    private string _lastCoupon;

    private string _code;

    /// <summary>
    /// When true, SaveMB returns without writing anything; DisableSaveData and AbleSaveData toggle
    /// it.
    /// </summary>
    private bool _disableSaveData = false;

    /// <summary>
    /// Kept within 0 to 4 by SetLastOpenDungeonNum, matching the five dungeon entries ResetUser
    /// creates.
    /// </summary>
    private int _lastOpenDungeonNum = 0;

    private int _diffUTC = 0;
    
    private int _abusing = 0;

    //업적 3개만, 3개 중 최대 기록
    private int _archTotalReinforce = 0;
    private int _archTotalRev = 0;
    private int _archTotalMedal = 0;
    // and level
    private int _archTotalRebirth = 0;

    private int _levelRebirthStage50 = 0;

    //회차별 최대 기록(소모용 poin임)
    private int _levelQuestBuff = 0;

    
    //리더보드 업데이트용 변수
    private int _scoreMaxStage = 0;

    private int _medalsThisRebirthTemp = 0; //disable save
   
    /// <summary>
    /// Purchase counts per shop item index, 35 entries. GetDungoneTotalTicketNum reads the SPEED2
    /// entry from here.
    /// </summary>
    private BTSafeInt[] _numBuyShopItem = null;
    private int _loadedShopSpeed2Time = 0;
    private int _loadedShopPowerup10Time = 0;
    private double _loadedShopGetGoldTime;


    //튜토리얼
    private bool[] _tutorials = null;



    //---------------------------------------
    private static BTLocalUser instance = null;

    /// <summary>
    /// Amount requested in the last SpendCurrency call; the spend-success handler credits this
    /// value, not the balance it receives.
    /// </summary>
    int _spendBalanceForTapJoy;

    /// <summary>
    /// Accumulates frame time so Update handles Escape at most once per DELAY_KEY_PRESS while in
    /// build index 1.
    /// </summary>
    private float elapsedTimeKey;

    /// <summary>
    /// Created once by RequestBanner and reused. ShowBanner and HideBanner dereference it, so
    /// RequestBanner must run before either.
    /// </summary>
    private BannerView _bannerView;


    //Singleton Start
    public static BTLocalUser Instance
    {
        // The field is assigned before InitAll runs, so the Instance calls inside InitAll and
        // ResetUser return this same object instead of creating another. AddComponent runs Awake
        // immediately, and Awake sees the field still null, so it marks the object
        // DontDestroyOnLoad. InitAll is called here only when the getter creates the object
        // itself.
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("BTLocalUser");
                instance = obj.AddComponent<BTLocalUser>();
                instance.InitAll();
            }
            return instance;
        }
    }


    /// <summary>
    /// The first instance to wake keeps itself across scene loads. A later duplicate destroys only
    /// its own component, leaving its GameObject in place.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else if (instance != this)
        {
            Debug.LogError("A singleton already exists! Destroying new one.");
            Destroy(this);
        }
    }
    //Singleton End


    void OnApplicationPause(bool pause)
    {
        // Handlers are removed on pause and added again on resume so each is subscribed once per
        // resume. The balance request is sent after subscribing, so the response reaches
        // HandleGetCurrencyBalanceResponse.
        if (pause)
        {
            Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
            Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
        }
        else
        {
            Nas.Plugin.Instance.getUserPoint();
            Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
            Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;

            Tapjoy.GetCurrencyBalance();
        }
    }

    /// <summary>
    /// Spends the entire balance when it is positive and remembers the amount for the success
    /// handler. For example, a balance of 30 leads to SpendCurrency(30) and later 30 diamonds. A
    /// zero or negative balance does nothing.
    /// </summary>
    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        if (0 < balance)
        {
            _spendBalanceForTapJoy = balance;

            Tapjoy.SpendCurrency(balance);
        }
    }

    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
    }

    /// <summary>
    /// Credits the remembered _spendBalanceForTapJoy as diamonds through AddToken, which also
    /// refreshes any registered diamond displays.
    /// </summary>
    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance + " , _spendBalanceForTapJoy : " + _spendBalanceForTapJoy);
        AddToken(TOKEN.DIAMOND, new BTDouble(_spendBalanceForTapJoy));
    }

    public void HandleSpendCurrencyResponseFailure(string error)
    {
        Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
    }

    /// <summary>
    /// Escape handling applies only in build index 1, and the timer resets only when a press is
    /// handled there. Any open popup other than the load-complete one is closed first. If
    /// load-complete is the top popup, the press is ignored. Otherwise, if no exit popup is
    /// showing, the banner is shown, data is saved, and the exit popup opens.
    /// </summary>
    void Update()
    {
        elapsedTimeKey += Time.deltaTime;
        if (Input.GetKey(KeyCode.Escape) && DELAY_KEY_PRESS <= elapsedTimeKey)
        {
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                elapsedTimeKey = 0.0f;

                GameObject a = PopupManager.Instance.FindShowedPopup(POPUP.LOAD_COMPLETE);
                GameObject b = PopupManager.Instance.FindShowedPopup(POPUP.EXIT);

                if (PopupManager.Instance.IsPopup() == true && PopupManager.Instance.GetLastPopup() != a)
                {
                    PopupManager.Instance.CloseLastPopup();
                    return;
                }

                else if (a != null && PopupManager.Instance.GetLastPopup() == a)
                {
                    //우선 무시
                }
                else if (b == null)
                {
                    ShowBanner();
                    SaveMB();
                    PopupManager.Instance.Show(POPUP.EXIT);
                }
            }
        }
    }
    
    #region SaveDB
    /// <summary>
    /// Allocates every container before LoadMB and ResetUser, because ResetUser indexes straight
    /// into _tokens, _gearRelics and _tutorials. After loading, it sets the medal temp, code, save
    /// flag, UTC difference and abusing flag back to defaults whether or not a save was loaded. It
    /// then initialises the Nas plugin with the user id that was loaded or reset.
    /// </summary>
    public void InitAll()
    {
        _temporarilyPvpVictory = false;

        _displayTokenGO = new List<List<GameObject>>();
        _displayLevelGO = new List<List<GameObject>>();

        _loadedQuestInfo = new List<FB_BT_SAVE.FBQuestInfo>();
        _loadedMinionList = new List<BTMinionData>();
        _loadedRelicList = new List<FB_BT_SAVE.FBRelicInfo>();
        _loadedShopMinionList = new List<BTShopItem>();
        _loadedShopRelicList = new List<BTShopItem>();
        _loadedMagicList = new List<BTMagicData>();
        _loadedDungeonInfo = new List<BTDungeonInfo>();

        _gearRelics = new BTGearRelic[10];

        _currentFloor = new BTSafeInt(0);

        // Token and display-list counts must stay equal, since NotifyTokenChanged indexes
        // _displayTokenGO with the same TOKEN value as _tokens.
        _tokens = new BTDouble[14];
        for (int i = 0; i < 14; ++i)
        {
            _tokens[i] = new BTDouble(0);
            _displayTokenGO.Add(new List<GameObject>());
        }

        _subTokens = new int[3];
        for (int i = 0; i < 3; ++i)
        {
            _subTokens[i] = 0;
            _displayLevelGO.Add(new List<GameObject>());
        }

        _loadedEndTimeTickets = new double[14];

        _numBuyShopItem = new BTSafeInt[35];
        for (int i = 0; i < 35; ++i)
        {
            _numBuyShopItem[i] = new BTSafeInt(0);
        }

        _tutorials = new bool[22];

        // A false result from every save source leaves the freshly allocated zeros in place, so
        // starting values come only from ResetUser.
        if (false == LoadMB())
        {
            ResetUser();
        }
        _medalsThisRebirthTemp = 0;

        _code = "";

        _disableSaveData = false;


        _diffUTC = 0;
        _abusing = 0;

        bool out_mp_playable = false;
        string out_mp_id = Instance.GetUserId();
        string out_mp_hash = "btnasServerHandler";
        Nas.Plugin.Instance.init(out_mp_playable, out_mp_id, out_mp_hash);
    }


    /// <summary>
    /// Builds a new player's state. It clears the loaded lists first; without that, the Add calls
    /// below, such as the nine magic entries, would append to old data.
    /// </summary>
    public void ResetUser()
    {
        Instance.ClearLoadUserInfoLists();

        _tokens[(int)TOKEN.GOLD].AssignIntNum(100);
        _tokens[(int)TOKEN.DIAMOND].AssignIntNum(50);
        _tokens[2].AssignIntNum(100);
        _tokens[3].AssignIntNum(0);
        _tokens[9].AssignIntNum(5);
        _tokens[10].AssignIntNum(5);
        _tokens[11].AssignIntNum(5);
        _tokens[12].AssignIntNum(5);
        _tokens[13].AssignIntNum(5);

        _tokens[5].AssignIntNum(1);


        // Offsets are in seconds from now: 600 is ten minutes and 3600 is one hour.
        _loadedEndTimeTickets[5] = Formula.GetUnixTimeStampUTC() + 600;
        _loadedEndTimeTickets[6] = Formula.GetUnixTimeStampUTC() + 3600;
        _loadedEndTimeTickets[7] = Formula.GetUnixTimeStampUTC() + 3600;
        _loadedEndTimeTickets[8] = Formula.GetUnixTimeStampUTC() + 600;


        _loadedAutoQuestNextIndex = 0;
        _loadedQuestLastTime = Formula.GetUnixTimeStampUTC();

        _loadedMinionList.Clear();
        {
            //소환1 나무엘프
            List<int> initMinionCodeList = new List<int>(new int[] { 
                  7, 16, 39, 81
            });

            List<uint> uniqueMinionUIDList = new List<uint>();

            foreach (int mCode in initMinionCodeList)
            {
                BT_DB.MinionParam initMinion = BTDataManager.Instance.GetMinionInfo(mCode);
                // Draws again until the id is not already used by an earlier starting minion, so
                // the four starting minions get distinct local ids.
                uint uniqueUID = Formula.GetLocalID();

                while (uniqueMinionUIDList.Contains(uniqueUID))
                {
                    uniqueUID = Formula.GetLocalID();
                }
                uniqueMinionUIDList.Add(uniqueUID);

                BTMinionData data = new BTMinionData(uniqueUID, mCode, initMinion.Rank, 0, 0, true);

                _loadedMinionList.Add(data);
            }
        }

        // Slots 0, 3, 6 and 7 start OPEN with no relic, and the other six start LOCKED.
        for (int i = 0; i < 10; ++i)
        {
            if (0 == i || 3 == i || 6 == i || 7 == i)
            {
                _gearRelics[i] = new BTGearRelic(STATUS_GEAR.OPEN, 0);
            }
            else
            {
                _gearRelics[i] = new BTGearRelic(STATUS_GEAR.LOCKED, 0);
            }
        }

        BTRelicSystem rSys = new BTRelicSystem();
        rSys.Init();


        _loadedShopMinionList.Clear();
        // Fills five shop slots. Each slot draws a rank, then up to three indexes from that rank
        // while the drawn index is already in the shop. The third draw is kept even if it repeats,
        // so the loop always ends but duplicates can appear. For example, draws 4, 4, 4 against a
        // shop holding 4 add a second 4.
        while (_loadedShopMinionList.Count < 5)
        {
            int randomMRank = rSys.GetRankRandom();

            bool isExist = false;
            int defaultIndex = -1;

            int infLoopCnt = 0;
            do
            {
                ++infLoopCnt;

                isExist = false;
                defaultIndex = BTDataManager.Instance.GetRandomMinionIndex_fromRank(randomMRank);

                //이미 샵에 있다
                foreach (BTShopItem item in _loadedShopMinionList)
                {
                    if (item._index == defaultIndex)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (2 < infLoopCnt)
                {
                    break;
                }
            }           
            while (true == isExist);

            BTShopItem newItem = new BTShopItem(defaultIndex, TYPE_SHOP_ITEM.NORMAL);
            _loadedShopMinionList.Add(newItem);


        }

        _loadedShopRelicList.Clear();
        // Uses the same three-draw rule as the minion shop, filling ten relic entries.
        while (_loadedShopRelicList.Count < 10)
        {
            int randomMRank = rSys.GetRankRandom();

            bool isExist = false;
            int defaultIndex = -1;
            int infLoopCnt = 0;
            do
            {
                ++infLoopCnt;

                isExist = false;
                defaultIndex = BTDataManager.Instance.GetRandomRelicIndex_fromRank(randomMRank);

                //이미 샵에 있다
                foreach (BTShopItem item in _loadedShopRelicList)
                {
                    if (item._index == defaultIndex)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (2 < infLoopCnt)
                {
                    break;
                }
            }
            while (true == isExist);

            BTShopItem newItem = new BTShopItem(defaultIndex, TYPE_SHOP_ITEM.NORMAL);
            _loadedShopRelicList.Add(newItem);
        }


        //스킬 초기화
        _loadedUnlockMagicIndex = 0;
        // Nine magic entries are created. Only index 0 gets true with zeros, and the others get
        // false with -1 as their fourth argument.
        for (int i = 0; i < 9; ++i)
        {
            BTMagicData data;

            if (0 == i)
            {
                data = new BTMagicData(i, true, 0, 0, 0);
            }
            else
            {
                data = new BTMagicData(i, false, 0, -1, 0);
            }
            
            this._loadedMagicList.Add(data);
        }

        //던젼 초기화
        _loadedDungeonInfo.Clear();
        // Five dungeons are created. The first gets true and an end time 24 * 60 * 60 = 86400
        // seconds ahead, and the rest get false and the current time.
        for (int i = 0; i < 5; ++i)
        {
            BTDungeonInfo newInfo;
            if (0 == i)
            {
                newInfo = new BTDungeonInfo(true, Formula.GetUnixTimeStampUTC() + 24 * 60 * 60, 0, 0);
            }
            else
            {
                newInfo = new BTDungeonInfo(false, Formula.GetUnixTimeStampUTC(), 0, 0);
            }
            _loadedDungeonInfo.Add(newInfo);
        }
        _loadedSearchDungeonTime = 0;
        

        _loadedTimeAttendReward = 0;


        _id = "770414";
        _name = "nobody";
        _currentFloor = new BTSafeInt(1);
        _currentMaxFloor = 1;

        _lastCoupon = "0";
        
        _archTotalReinforce = 0;
        _archTotalRev = 0;
        _archTotalMedal = 0;
        _archTotalRebirth = 0;

        _scoreMaxStage = 0;

        _levelRebirthStage50 = 0;

        _levelQuestBuff = 0;
        
        
        //튜토리얼 Reset은 조금 반칙
        for (int i = 0; i < 22; ++i)
        {
            _tutorials[i] = false;
        }
    }


    /// <summary>
    /// Skipped entirely while saving is disabled. After writing the main save, it sets IMTMP_0 back
    /// to 0, so the next LoadMB reads the main save rather than the temporary one.
    /// </summary>
    public void SaveMB() // MedalBreakSave
    {
        if (_disableSaveData)
        {
            return;
        }

        bool now_rebirth;
        SAVELOAD_1.SaveUserData(out now_rebirth, false); //이제 틈만 나면 저장되니
        

        //tmp file logic
        PlayerPrefs.SetInt(MBPrefsKey.IMTMP_0, 0);
    }

    /// <summary>
    /// Picks one source by priority. A temporary save is used when IMTMP_0 equals 1; otherwise the
    /// SAVELOAD_1 file is used if it exists, and SAVELOAD_0 is used as the last resort. Its bool
    /// result decides whether InitAll calls ResetUser.
    /// </summary>
    private bool LoadMB()
    {
        int imtmp_0 = PlayerPrefs.GetInt(MBPrefsKey.IMTMP_0, 0);
        if (1 == imtmp_0)
        {
            return SAVELOAD_0.LoadTmpUserData();
        }
        else
        {
            if (true == SAVELOAD_1.IsExistFile())
            {
                return SAVELOAD_1.LoadUserData();
            }
            else
            {
                return SAVELOAD_0.LoadUserData();
            }
        }
    }

   
    /// <summary>
    /// Empties the seven loaded lists but leaves tokens, floors, gear relics and tutorials as they
    /// are.
    /// </summary>
    public void ClearLoadUserInfoLists()
    {
        _loadedQuestInfo.Clear();
        _loadedMinionList.Clear();
        _loadedShopMinionList.Clear();
        _loadedRelicList.Clear();
        _loadedShopRelicList.Clear();
        _loadedMagicList.Clear();
        _loadedDungeonInfo.Clear();
    }
    #endregion

    /// <summary>
    /// Each call loads a new ad into the existing view and hides it straight away, so the banner
    /// stays hidden until ShowBanner is called.
    /// </summary>
    public void RequestBanner()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        if (_bannerView == null)
        {
            _bannerView = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Top);
        }

        AdRequest request = new AdRequest.Builder().Build();
        _bannerView.LoadAd(request);
        _bannerView.Hide();
    }

    /// <summary>
    /// Used by Update just before the exit popup opens.
    /// </summary>
    public void ShowBanner()
    {
        _bannerView.Show();
    }
    /// <summary>
    /// Hides the banner and then requests a fresh ad, so the next ShowBanner shows newly loaded
    /// content.
    /// </summary>
    public void HideBanner()
    {
        _bannerView.Hide();

        RequestBanner();
    }

    
    //재화데이타
    public void AssignToken(TOKEN token, BTDouble num)
    {
        // Unlike AddToken and SpendToken, it does not call NotifyTokenChanged, so registered
        // displays keep the old value until something else refreshes them.
        _tokens[(int)token].AssignNumer(num);
    }

    /// <summary>
    /// Same as the BTDouble overload, but the amount is passed as a string to BTDouble.Add.
    /// </summary>
    public void AddToken(TOKEN token, string addNum)
    {
        _tokens[(int)token].Add(addNum);
        NotifyTokenChanged(token);
    }

    public void AddToken(TOKEN token, BTDouble num)
    {
        _tokens[(int)token].Add(num);
        NotifyTokenChanged(token);
    }

    /// <summary>
    /// Subtracts without checking the balance itself; callers can use IsFullToken first to see
    /// whether enough is held.
    /// </summary>
    public void SpendToken(TOKEN token, BTDouble num)
    {
        _tokens[(int)token].Sub(num);
        NotifyTokenChanged(token);
    }

    public BTDouble GetToken(TOKEN token)
    {
        return _tokens[(int)token];
    }


    /// <summary>
    /// Returns the ticket end time in Unix seconds for the given TOKEN index.
    /// </summary>
    public double GetLoadedTicketEndTime(TOKEN token)
    {
        return _loadedEndTimeTickets[(int)token];
    }

    public void SetLoadedTicketEndTime(TOKEN token, double time)
    {
        _loadedEndTimeTickets[(int)token] = time;
    }

    /// <summary>
    /// Sets gold to 0 and refreshes registered gold displays, unlike AssignToken.
    /// </summary>
    public void ClearGold()
    {
        _tokens[(int)TOKEN.GOLD].AssignIntNum(0);
        NotifyTokenChanged(TOKEN.GOLD);
    }
    
    //display-----------------
    public void RegistDisplayToken(TOKEN token, GameObject obj)
    {
        // Registration also sends the current value at once, so a new display is correct without
        // waiting for the next change. The list keeps the object until the object itself is
        // removed from it elsewhere.
        _displayTokenGO[(int)token].Add(obj);

        obj.SendMessage("ChangedTokenNum", _tokens[(int)token]);
    }

    //UI가 나타난 시점에서 버퍼 데이타를 넣기위한 용도
    public void RequestResetToken(TOKEN token, GameObject obj)
    {
        // Sends the current value without registering, so an object can refresh itself when it
        // becomes visible after missing updates while inactive.
        obj.SendMessage("ChangedTokenNum", _tokens[(int)token]);
    }


    /// <summary>
    /// True when the held amount is at least intNum, which defaults to 1. For example, 50 diamonds
    /// against 50 returns true.
    /// </summary>
    public bool IsFullToken(TOKEN token, int intNum = 1)
    {
        BTDouble num = new BTDouble(intNum);
        return IsFullToken(token, num);
    }
    public bool IsFullToken(TOKEN token, BTDouble num)
    {
        if (_tokens[(int)token].IsBiggerEqual(num) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Inactive objects are skipped rather than removed, so they miss this value until
    /// RequestResetToken or a later change reaches them.
    /// </summary>
    private void NotifyTokenChanged(TOKEN token)
    {
        foreach (var eachObj in _displayTokenGO[(int)token])
        {
            if (true == eachObj.activeInHierarchy)
            {
                eachObj.SendMessage("ChangedTokenNum", _tokens[(int)token]);
            }
        }
    }

    //유저데이타------------
    public string GetPlaformId()
    {
        return _platformID;
    }

    public string GetUserId()
    {
        return _id;
    }

    public string GetUserName()
    {
        return _name;
    }

    /// <summary>
    /// Reads the floor through BTSafeInt.GetValue; SetCurrentFloor and ClearFloor replace the
    /// BTSafeInt instead of changing it.
    /// </summary>
    public int GetCurrentFloor()
    {
        return _currentFloor.GetValue();
    }

    public int GetMaxThisTimeStage()
    {
        return _currentMaxFloor;
    }



    public void SetPlatformId(string platformID)
    {
        _platformID = platformID;
    }

    public void SetUserId(string id)
    {
        _id = id;
    }

    public void SetName(string name)
    {
        _name = name;
    }

    public void SetCurrentFloor(int f)
    {
        _currentFloor = new BTSafeInt(f);
    }

    /// <summary>
    /// Uses BTSafeInt's + operator and stores the result back, without touching _currentMaxFloor.
    /// </summary>
    public void AddCurrentFloor(int f)
    {
        _currentFloor += f;
    }

    public void SetMaxThisTimeStage(int maxF)
    {
        _currentMaxFloor = maxF;
    }

    /// <summary>
    /// Sets both the current floor and the maximum for this run to the same value, 1 by default.
    /// </summary>
    public void ClearFloor(int resetStage = 1)
    {
        _currentFloor = new BTSafeInt(resetStage);
        _currentMaxFloor = resetStage;
    }

    public void SaveTemporarilyPvpVictory()
    {
        _temporarilyPvpVictory = true;
    }

    public void ClearTemporarilyPvpVictory()
    {
        _temporarilyPvpVictory = false;
    }

    public bool GetTemporarilyPvpVictory()
    {
        return _temporarilyPvpVictory;
    }

    /// <summary>
    /// Any stored coupon shorter than seven characters is reported as "0".
    /// </summary>
    public string GetLastCoupon()
    {
        //lastCoupon이 7자가 되기 이전에 이전버전이 만들어진건 믿음...
        if (_lastCoupon.Length < 7) return "0";
        else return _lastCoupon;
    }

    public void SetLastCoupon(string lastCoupon)
    {
        if (lastCoupon.Length < 7) _lastCoupon = "0";

        _lastCoupon = lastCoupon;
    }

    public void SetTmpCode(string code)
    {
        _code = code;
    }

    public string GetTmpCode()
    {
        return _code;
    }

    /// <summary>
    /// Clamps the value to the five dungeon slots. For example, 7 becomes 4 and -2 becomes 0.
    /// </summary>
    public void SetLastOpenDungeonNum(int lastOpenDungeonNum)
    {
        //스테이지 갯수가 변하거나 등의..문제상황에대처
        if (lastOpenDungeonNum < 0) lastOpenDungeonNum = 0;
        if (5 <= lastOpenDungeonNum) lastOpenDungeonNum = 4;
        _lastOpenDungeonNum = lastOpenDungeonNum;
    }

    public int GetLastOpenDungeonNum()
    {
        return _lastOpenDungeonNum;
    }

    public void SetDiffUTC(int diffUTC)
    {
        _diffUTC = diffUTC;
    }
    public int GetDiffUTC()
    {
        return _diffUTC;
    }

    public void SetAbusingFlag(int abusing)
    {
        _abusing = abusing;
    }

    public int GetAbusingFlag()
    {
        return _abusing;
    }


    public int GetArchievement_totalReinforce()
    {
        return _archTotalReinforce;
    }

    public void SetArchievement_totalReinforce(int archTotalReinforce)
    {
        _archTotalReinforce = archTotalReinforce;
    }

    public int GetArchievement_totalRev()
    {
        return _archTotalRev;
    }

    public void SetArchievement_totalRev(int archTotalRev)
    {
        _archTotalRev = archTotalRev;
    }


    public int GetArchievement_totalMedal()
    {
        return _archTotalMedal;
    }

    public void SetArchievement_totalMedal(int archTotalMedal)
    {
        _archTotalMedal = archTotalMedal;
    }

    public int GetArchievement_totalRebirth()
    {
        return _archTotalRebirth;
    }

    public void SetArchievement_totalRebirth(int archTotalRebirth)
    {
        _archTotalRebirth = archTotalRebirth;
    }

    public int GetLevel_RebirthStage50()
    {
        return _levelRebirthStage50;
    }

    public void SetLevel_RebirthStage50(int levelRebirthStage50)
    {
        _levelRebirthStage50 = levelRebirthStage50;
    }

    public int GetLevel_QuestBuff()
    {
        return _levelQuestBuff;
    }

    public void SetLevel_QuestBuff(int levelQuestBuff)
    {
        _levelQuestBuff = levelQuestBuff;
    }

    
    //리더보드 전용 데이터 저장
    public int GetScore_maxStage()
    {
        return _scoreMaxStage;
    }

    public void SetScore_maxStage(int scoreMaxStage)
    {
        _scoreMaxStage = scoreMaxStage;
    }

    
    public void SetRebirthMedals_ForLogTemp(int medal)
    {
        _medalsThisRebirthTemp = medal;
    }

    public int GetRebirthMedals_ForLogTemp()
    {
        return _medalsThisRebirthTemp;
    }

    public int GetLoadedShopSpeed2Time()
    {
        return _loadedShopSpeed2Time;
    }

    public void SetLoadedShopSpeed2Time(int loadedShopSpeed2Time)
    {
        _loadedShopSpeed2Time = loadedShopSpeed2Time;
    }

    public int GetLoadedShopPowerup10Time()
    {
        return _loadedShopPowerup10Time;
    }

    public void SetLoadedShopPowerup10Time(int loadedShopPowerup10Time)
    {
        _loadedShopPowerup10Time = loadedShopPowerup10Time;
    }

    public double GetLoadedShopGetGoldTime()
    {
        return _loadedShopGetGoldTime;
    }

    public void SetLoadedShopGetGoldTime(double loadedShopGetGoldTime)
    {
        _loadedShopGetGoldTime = loadedShopGetGoldTime;
    }
    
    /// <summary>
    /// One base ticket plus the number of SPEED2 items bought. For example, 2 purchases give 3
    /// tickets.
    /// </summary>
    public int GetDungoneTotalTicketNum()
    {
        int speed2 = GetNumBuyShopItem((int)SHOP_ITEM.SPEED2);
        int baseNum = 1; // 1 

        return baseNum + speed2;
    }

    /// <summary>
    /// Turns a sub-token level into a size: castle star gives 5 + level, minion inventory gives 10
    /// + 5 * level, and relic inventory gives 8 + 4 * level. For example, minion level 2 gives 20.
    /// Any other sub-token returns -1.
    /// </summary>
    public int GetSize(SUB_TOKEN subToken)
    {
        if (SUB_TOKEN.CASTLE_STAR == subToken)
        {
            return 5 + _subTokens[(int)SUB_TOKEN.CASTLE_STAR];
        }
        if (SUB_TOKEN.INVEN_MINION == subToken)
        {
            return 10 + _subTokens[(int)SUB_TOKEN.INVEN_MINION] * 5; //subToken(grade)
        }
        if (SUB_TOKEN.INVEN_RELIC == subToken)
        {
            return 8 + _subTokens[(int)SUB_TOKEN.INVEN_RELIC] * 4;
        }

        return -1;
    }

    public int GetSubToken(SUB_TOKEN subToken)
    {
        return _subTokens[(int)subToken];
    }

    public void AssignSubToken(SUB_TOKEN subToken, int num)
    {
        _subTokens[(int)subToken] = num;
    }

    /// <summary>
    /// Increments by exactly one and notifies displays, while AssignSubToken sets a value without
    /// notifying.
    /// </summary>
    public void AddSubToken(SUB_TOKEN subToken)
    {
        _subTokens[(int)subToken]++;
        NotifySubTokenChanged(subToken);
    }

    /// <summary>
    /// Registers the object and sends the current sub-token level at once through
    /// "NotifyChangeSubToken", the same message NotifySubTokenChanged uses.
    /// </summary>
    public void RegistDisplayLevel(SUB_TOKEN subToken, GameObject obj)
    {
        _displayLevelGO[(int)subToken].Add(obj);
        
        obj.SendMessage("NotifyChangeSubToken", _subTokens[(int)subToken]);
    }

    public void RequestResetSubToken(SUB_TOKEN subToken, GameObject obj)
    {
        obj.SendMessage("NotifyChangeSubToken", _subTokens[(int)subToken]);
    }

    /// <summary>
    /// Like NotifyTokenChanged, it skips inactive objects; RequestResetSubToken is the per-object
    /// refresh.
    /// </summary>
    public void NotifySubTokenChanged(SUB_TOKEN subToken)
    {
        foreach (var eachObj in _displayLevelGO[(int)subToken])
        {
            if (true == eachObj.activeInHierarchy)
            {
                eachObj.SendMessage("NotifyChangeSubToken", _subTokens[(int)subToken]);
            }
        }
    }

    /// <summary>
    /// Turns SaveMB into a no-op until AbleSaveData is called.
    /// </summary>
    public void DisableSaveData()
    {
        _disableSaveData = true;
    }

    public void AbleSaveData()
    {
        _disableSaveData = false;
    }

    /// <summary>
    /// An index at or past the end returns null instead of throwing; GetLoadedDungeonInfo follows
    /// the same rule.
    /// </summary>
    public FB_BT_SAVE.FBQuestInfo GetLoadedQuestInfo(int index)
    {
        if (_loadedQuestInfo.Count <= index)
        {
            return null;
        }
        return _loadedQuestInfo[index];
    }

    public void ClearLoadedQuestInfo()
    {
        _loadedQuestInfo.Clear();
    }

    public void AddLoadedQuestInfo(FB_BT_SAVE.FBQuestInfo info)
    {
        _loadedQuestInfo.Add(info);
    }

    public int GetLoadedQuestNextAutoIndex()
    {
        return _loadedAutoQuestNextIndex;
    }

    public void SetLoadedQuestNextAutoIndex(int autoIndex)
    {
        _loadedAutoQuestNextIndex = autoIndex;
    }

    public double GetLoadedQuestLastTime()
    {
        return _loadedQuestLastTime;
    }

    public void SetLoadedQuestLastTime(double time)
    {
        _loadedQuestLastTime = time;
    }

    public BTDungeonInfo GetLoadedDungeonInfo(int num)
    {
        if (_loadedDungeonInfo.Count <= num)
        {
            return null;
        }
        return _loadedDungeonInfo[num];
    }

    public void ClearLoadedDungeonInfo()
    {
        _loadedDungeonInfo.Clear();
    }

    public void AddLoadedDungeonInfo(BTDungeonInfo dungeonInfo)
    {
        _loadedDungeonInfo.Add(dungeonInfo);
    }

    public double GetLoadedSearchDugeonInfo()
    {
        return _loadedSearchDungeonTime;
    }

    public void SetLoadedSearchDugeonInfo(double time)
    {
        _loadedSearchDungeonTime = time;
    }

    /// <summary>
    /// Returns the list field itself, so callers that change it change the state that is saved. The
    /// other GetLoaded list getters work the same way.
    /// </summary>
    public List<BTMinionData> GetLoadedMinionData()
    {
        return _loadedMinionList;
    }

    public void ClearLoadedMinionData()
    {
        _loadedMinionList.Clear();
    }

    public void AddLoadedMinionData(BTMinionData data)
    {
        _loadedMinionList.Add(data);
    }

    public List<BTShopItem> GetLoadedShopMinionData()
    {
        return _loadedShopMinionList;
    }

    public void ClearLoadedShopMinionData()
    {
        _loadedShopMinionList.Clear();
    }

    public void AddLoadedShopMinionData(BTShopItem shopItem)
    {
        _loadedShopMinionList.Add(shopItem);
    }

    public List<BTMagicData> GetLoadedMagicData()
    {
        return _loadedMagicList;
    }

    public void ClearLoadedMagicData()
    {
        _loadedMagicList.Clear();
    }

    public void AddLoadedMagicData(BTMagicData data)
    {
        _loadedMagicList.Add(data);
    }

    public int GetLoadedUnlockMagicIndex()
    {
        return _loadedUnlockMagicIndex;
    }

    public void SetLoadedUnlockMagicIndex(int magicIndex)
    {
        _loadedUnlockMagicIndex = magicIndex;
    }

    public List<FB_BT_SAVE.FBRelicInfo> GetLoadedRelicData()
    {
        return _loadedRelicList;
    }

    public void ClearLoadedRelicData()
    {
        _loadedRelicList.Clear();
    }

    public void AddLoadedRelicData(FB_BT_SAVE.FBRelicInfo info)
    {
        _loadedRelicList.Add(info);
    }

    public List<BTShopItem> GetLoadedShopRelicData()
    {
        return _loadedShopRelicList;
    }

    public void ClearLoadedShopRelicData()
    {
        _loadedShopRelicList.Clear();
    }

    public void AddLoadedShopRelicData(BTShopItem shopItem)
    {
        _loadedShopRelicList.Add(shopItem);
    }

    /// <summary>
    /// A loaded status of 1 with relic id 0 is rebuilt as OPEN with no relic. Any other pair is
    /// cast directly to STATUS_GEAR with its relic id.
    /// </summary>
    public void AssignGearRelic(int index, FB_BT_SAVE.FBEquipGearInfo info)
    {
        if (1 == info.Status && 0 == info.RelicId)
        {
            //trust loadedInfo more
            _gearRelics[index] = new BTGearRelic(STATUS_GEAR.OPEN, 0);
        }
        else
        {
            _gearRelics[index] = new BTGearRelic((STATUS_GEAR)info.Status, info.RelicId);
        }
    }

    public void AssignGearRelic(int index, STATUS_GEAR status, uint rid)
    {
        _gearRelics[index] = new BTGearRelic(status, rid);
    }

    /// <summary>
    /// Returns the live array, so changes made by callers change the stored purchase counts.
    /// </summary>
    public BTSafeInt[] GetNumBuyShopItems()
    {
        return _numBuyShopItem;
    }

    public void SetNumBuyShopItem(int index, int v)
    {
        _numBuyShopItem[index].Assign(v);
    }

    public int GetNumBuyShopItem(int index)
    {
        return _numBuyShopItem[index].GetValue();
    }

    public double GetLoadedTimeAttendReward()
    {
        return _loadedTimeAttendReward;
    }

    public void SetLoadedTimeAttendReward(double time)
    {
        _loadedTimeAttendReward = time;
    }

    public bool GetTutorialDone(TUTORIAL_INDEX tutoralIndex)
    {
        return _tutorials[(int)tutoralIndex];
    }

    public void SetTutorialDone(TUTORIAL_INDEX tutoralIndex, bool done)
    {
        _tutorials[(int)tutoralIndex] = done;
    }

    /// <summary>
    /// Checks BTNumber against expected GetData strings and logs each mismatch with Debug.LogError.
    /// GetData writes digits in comma-separated groups of three with the first group zero-padded: 1
    /// gives "001", 0 gives "000", and 1234567 gives "001,234,567". Add, Sub, IsBiggerEqual and
    /// Multiple are called with fixed inputs without comparing their results.
    /// </summary>
    private void TestBTNumber()
    {
        BTNumber a = new BTNumber(0);
        BTNumber b = new BTNumber(1);
        BTNumber c = new BTNumber(1234567);
        BTNumber d = new BTNumber("1,234,567,890");
        BTNumber e = new BTNumber("1,010,000,000,000,000,000,000,000,010,001,890");

        if ("001" != b.GetData())
        {
            Debug.LogError("wrong " + b.GetData());
        }
        if ("000" != a.GetData())
        {
            Debug.LogError("wrong " + a.GetData());
        }
        if ("001,234,567" != c.GetData())
        {
            Debug.LogError("wrong " + c.GetData());
        }

        // 0 plus 1234567 should render exactly like c, "001,234,567".
        a.Add(c);
        if ("001,234,567" != a.GetData())
        {
            Debug.LogError("wrong " + a.GetData());
        }

        a.Add(d);
        a.Add(e);

        a.Sub(d);
        a.Sub(c);
        a.Sub(d);
        a.Sub(d);

        // and..
        BTNumber f = new BTNumber(123400998);

        // AssignIntNum and AssignNumer should both replace the large value, giving "000" or "001"
        // with no leftover groups.
        f.AssignIntNum(0);        
        if ("000" != f.GetData())
        {
            Debug.LogError("wrong " + f.GetData());
        }

        f.AssignIntNum(1);
        if ("001" != f.GetData())
        {
            Debug.LogError("wrong " + f.GetData());
        }

        f.AssignNumer(new BTNumber(0));
        if ("000" != f.GetData())
        {
            Debug.LogError("wrong " + f.GetData());
        }

        if (true == d.IsBiggerEqual(a))
        {
            ;
        }

        BTNumber i1 = new BTNumber(1001);
        BTNumber i2 = new BTNumber(1002);
        BTNumber i3 = new BTNumber(20000);
        BTNumber i4 = new BTNumber(3001231);
        BTNumber i5 = new BTNumber(3001231);

        if (i1.IsBiggerEqual(i2))
        {
            ;
        }
        if (i2.IsBiggerEqual(i3))
        {
            ;
        }
        if (i3.IsBiggerEqual(i4))
        {
            ;
        }
        if (i4.IsBiggerEqual(i5))
        {
            ;
        }

        new BTNumber(1234567890).Multiple(123);
        new BTNumber(948275957).Multiple(999);
        new BTNumber(412323).Multiple(0);
        new BTNumber(1234).Multiple(4321);
        new BTNumber(92482759).Multiple(4353444);

        BTNumber g = new BTNumber("42,432,234,433,618,271,996");
        g.Multiple(69696);
        g.Multiple(10);
        g.Multiple(100);
        g.Multiple(1000);
    }

    /// <summary>
    /// Runs the same kind of checks for BTDouble and logs its conversions. Five constructors are
    /// expected to give the same "001,234,000" text. The rest logs the results of
    /// FindHigh2Unit_IntNum, GetHigh2Unit and GetIntNum_jiSu for values copied into BTNumber
    /// through their GetData strings.
    /// </summary>
    private void TestBTDouble()
    {
        BTDouble a = new BTDouble(1234000);
        BTDouble b = new BTDouble(new BTDouble(1234000));
        BTDouble c = new BTDouble(1234000, 0);
        BTDouble d = new BTDouble("001,234,000");
        BTDouble e = new BTDouble(1234, 1);

        BTDouble f = new BTDouble("234,900,001,001,234,000,001,234,000");
        BTDouble g = new BTDouble("0");
        BTDouble j = new BTDouble(123456);
        BTDouble l = new BTDouble(1234567);


        if ("001,234,000" != a.GetData())
        {
            Debug.LogError("wrong " + a.GetData());
        }
        if ("001,234,000" != b.GetData())
        {
            Debug.LogError("wrong " + b.GetData());
        }
        if ("001,234,000" != c.GetData())
        {
            Debug.LogError("wrong " + c.GetData());
        }
        if ("001,234,000" != d.GetData())
        {
            Debug.LogError("wrong " + d.GetData());
        }
        if ("001,234,000" != e.GetData())
        {
            Debug.LogError("wrong " + e.GetData());
        }

        // Results are stored in locals and not compared.
        int aaa1 = a.GetInt1000ForSecure();
        long bbb2 = a.GetLongForSecure();


        BTDouble n1 = new BTDouble(1);
        n1.Sub(1);
        n1.Add(1);


        Debug.Log("aaa1 : " + a.GetData());
        int firstIndex = 0;
        int a1 = a.FindHigh2Unit_IntNum(out firstIndex);

        Debug.Log("bbb1 : " + n1.GetData());
        int a2 = n1.FindHigh2Unit_IntNum(out firstIndex);

        Debug.Log("ccc1 : " + f.GetData());
        int a3 = f.FindHigh2Unit_IntNum(out firstIndex);

        Debug.Log("ddd1 : " + g.GetData());
        int a4 = g.FindHigh2Unit_IntNum(out firstIndex);

        Debug.Log("eee1 : " + j.GetData());
        int a6 = j.FindHigh2Unit_IntNum(out firstIndex);

        Debug.Log("fff1 : " + l.GetData());
        int a7 = l.FindHigh2Unit_IntNum(out firstIndex);

        
        BTNumber a1n = new BTNumber(1234000);
        BTNumber a2n = new BTNumber(1234);
        BTNumber a3n = new BTNumber(123456);
        BTNumber a4n = new BTNumber(1234567);

        // Each BTNumber is built from a BTDouble's GetData text, so the two types' helpers below
        // run on the same digits.
        BTNumber aaanmix1 = new BTNumber(a.GetData());
        BTNumber bbbnmix2 = new BTNumber(n1.GetData());
        BTNumber cccnmix3 = new BTNumber(f.GetData());
        BTNumber dddnmix4 = new BTNumber(g.GetData());
        BTNumber eeenmix6 = new BTNumber(j.GetData());
        BTNumber fffnmix7 = new BTNumber(l.GetData());

        // The argument given to GetHigh2Unit differs for each value and is logged together with
        // the result.
        Debug.Log("aaan high2 : " + aaanmix1.GetHigh2Unit(1));
        Debug.Log("bbbn high2 : " + bbbnmix2.GetHigh2Unit(0));
        Debug.Log("cccn high2 : " + cccnmix3.GetHigh2Unit(7));
        Debug.Log("dddn high2 : " + dddnmix4.GetHigh2Unit(0));
        Debug.Log("eeen high2 : " + eeenmix6.GetHigh2Unit(0));
        Debug.Log("fffn high2 : " + fffnmix7.GetHigh2Unit(1));
        Debug.Log("fffn high22 : " + fffnmix7.GetHigh2Unit(0));
        Debug.Log("fffn high222 : " + fffnmix7.GetHigh2Unit(2));

        int fnm;
        int aaanmix1ss = fffnmix7.FindHigh2Unit_IntNum(out fnm);
        Debug.Log("fffn highIntNum : " + aaanmix1ss + " m_firstUnitIndex : " + fnm);

        int tmpa3 = 0;
        int tmpa33 = 0;

        // GetIntNum_jiSu fills two out values that are logged in pairs for each number.
        aaanmix1.GetIntNum_jiSu(out tmpa3, out tmpa33);
        Debug.Log("aaan ff : " + tmpa3 + " jj : " + tmpa33);

        bbbnmix2.GetIntNum_jiSu(out tmpa3, out tmpa33);
        Debug.Log("bbbn ff : " + tmpa3 + " jj : " + tmpa33);

        cccnmix3.GetIntNum_jiSu(out tmpa3, out tmpa33);
        Debug.Log("cccn ff : " + tmpa3 + " jj : " + tmpa33);

        dddnmix4.GetIntNum_jiSu(out tmpa3, out tmpa33);
        Debug.Log("dddn ff : " + tmpa3 + " jj : " + tmpa33);

        eeenmix6.GetIntNum_jiSu(out tmpa3, out tmpa33);
        Debug.Log("eeen ff : " + tmpa3 + " jj : " + tmpa33);

        fffnmix7.GetIntNum_jiSu(out tmpa3, out tmpa33);
        Debug.Log("fffn ff : " + tmpa3 + " jj : " + tmpa33);


        a.GetIntNum_jiSu(out tmpa3, out tmpa33);
        n1.GetIntNum_jiSu(out tmpa3, out tmpa33);
        f.GetIntNum_jiSu(out tmpa3, out tmpa33);
        g.GetIntNum_jiSu(out tmpa3, out tmpa33);
        j.GetIntNum_jiSu(out tmpa3, out tmpa33);
        l.GetIntNum_jiSu(out tmpa3, out tmpa33);


        //-------------------------------------------------------------
        BTDouble mb1 = new BTDouble(0);
        BTDouble mb2 = new BTDouble(1);
        BTDouble mb3 = new BTDouble(22);
        BTDouble mb4 = new BTDouble(1234567);
        BTDouble mb5 = new BTDouble("1,234,567,890");
        BTDouble mb6 = new BTDouble("1,010,000,000,000,000,000,000,000,010,001,890");

        // These repeat the BTNumber formatting checks on BTDouble: 22 should render as "022", and
        // 0 as "000".
        if ("001" != mb2.GetData())
        {
            Debug.LogError("wrong " + mb2.GetData());
        }
        if ("022" != mb3.GetData())
        {
            Debug.LogError("wrong " + mb2.GetData());
        }
        if ("000" != mb1.GetData())
        {
            Debug.LogError("wrong " + mb1.GetData());
        }
        if ("001,234,567" != mb4.GetData())
        {
            Debug.LogError("wrong " + mb4.GetData());
        }

        // 0 plus 1234567 should equal mb4's own text.
        mb1.Add(mb4);
        if ("001,234,567" != mb1.GetData())
        {
            Debug.LogError("wrong " + mb1.GetData());
        }

        mb1.Add(mb5);

        mb1.Add(1);
        mb1.Add(2);
        mb1.Sub(2);
        mb1.Sub(0);
        mb1.ShiftUnitDown(1);
        mb1.ShiftUnitDown(2);
        mb1.Add(mb6);
        mb4.Multiple(2);
        mb4.ShiftUnitUp(1);
        mb4.Sub(1);
        mb4.Sub("469,133,999");

        mb1.Sub(mb5);
        mb1.Sub(mb4);
        mb1.Sub(mb5);
        mb1.Sub(mb5);

        // and..
        BTDouble mb7 = new BTDouble(123400998);

        // As in TestBTNumber, each assignment should fully replace the earlier 123400998.
        mb7.AssignIntNum(0);
        if ("000" != mb7.GetData())
        {
            Debug.LogError("wrong " + mb7.GetData());
        }

        mb7.AssignIntNum(1);
        if ("001" != mb7.GetData())
        {
            Debug.LogError("wrong " + mb7.GetData());
        }

        mb7.AssignNumer(new BTDouble(0));
        if ("000" != mb7.GetData())
        {
            Debug.LogError("wrong " + mb7.GetData());
        }

        if (true == mb5.IsBiggerEqual(mb1))
        {
            ;
        }

        BTDouble p1 = new BTDouble(1001);
        BTDouble p2 = new BTDouble(1002);
        BTDouble p3 = new BTDouble(20000);
        BTDouble p4 = new BTDouble(3001231);
        BTDouble p5 = new BTDouble(3001231);

        if (p1.IsBiggerEqual(p2))
        {
            ;
        }
        if (p2.IsBiggerEqual(p3))
        {
            ;
        }
        if (p3.IsBiggerEqual(p4))
        {
            ;
        }
        if (p4.IsBiggerEqual(p5))
        {
            ;
        }


        // Multiplications, including by 0 and of a multi-group string value, are run only to
        // exercise Multiple; their results are discarded.
        new BTDouble(1234567890).Multiple(123);
        new BTDouble(948275957).Multiple(999);
        new BTDouble(412323).Multiple(0);
        new BTDouble(1234).Multiple(4321);
        new BTDouble(92482759).Multiple(4353444);

        BTDouble mb = new BTDouble("42,432,234,433,618,271,996");
        mb.Multiple(69696);
        mb.Multiple(10);
        mb.Multiple(100);
        mb.Multiple(1000);
    }
}
