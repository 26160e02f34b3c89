/*
 * Runs a tappable reward box and a chain of attendance timers, all kept on a BTUpgradeController
 * under integer slot indexes. Init builds a pool of 100 hidden token effects in a stack, then
 * Reset chooses which attendance timer to run from the saved end time. ResetBoxPos may place one
 * box of a randomly chosen type. CheckClickBox pays that box out once by popping pooled tokens and
 * crediting the reward after a delay. CompleteMethod, given a slot index, turns the finished play
 * timer into the relax timer, and the finished relax timer shows the attendance reward object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class BoxController : MonoBehaviour
{
    /// <summary>
    /// Slot indexes on the upgrade controller; while slot 0 exists, ResetBoxPos never rolls an ad
    /// box.
    /// </summary>
    const int INDEX_ADS = 0;
    const int INDEX_REWARD_PLAY = 111;
    const int INDEX_REWARD_PLAY_RELAX = 112;

    /// <summary>
    /// Remaining-time values for StartUpgradeWithRemainTime; StartRewardAttendTimer adds 15 to
    /// DURATION_REWARD_PLAY.
    /// </summary>
    const int TIME_NOT_SHOW_ADS_FIRST_START = 110;
    const int TIME_NOT_SHOW_ADS = 600;
    const float DURATION_REWARD_PLAY = 14400;
    const float DURATION_REWARD_PLAY_RELAX = 15;
    

    public GameObject _attendRewardGO;

    public AudioClip m_sound_coins;
    public AudioClip m_sound_dia;

    /// <summary>
    /// Spawn offsets for token effects, indexed with ii % 12 for x and ii % 5 for y, so the
    /// patterns repeat.
    /// </summary>
    private int[] _randX = {0, 2, -14, 12, 1, -15, -3, 10, 12, -6, 8, -12};
    private int[] _randY = {0, -8, 3, -4, 8};
    /// <summary>
    /// Daily diamond amounts; one is picked with equal chance.
    /// </summary>
    private int[] _randList = { 100, 130, 150, 170, 200 };


    BTUpgradeController _upgradeC;

    //!! spawn box
    public enum BoxType
    {
        GOLD,
        DIA,
        ADS,

        MAX
    }

    BTBox _box;
    /// <summary>
    /// Pool of inactive token effects; each token is given this same stack in Init, and payouts pop
    /// from it.
    /// </summary>
    Stack<JumpAndGo> _tokenRewards;
    /// <summary>
    /// Set on the first successful click so one box pays out once; cleared only when ResetBoxPos
    /// spawns a new box.
    /// </summary>
    bool _isTouched;


    public void Init()
    {
        _tokenRewards = new Stack<JumpAndGo>();

        _upgradeC = GetComponent<BTUpgradeController>();
        _upgradeC.Init(0.03f);
        UnityEngine.Object goSource = Resources.Load("ingame/tokenJump");
        // Effects are created once, parked at (10000, 10000) and deactivated until a payout uses
        // them.
        for (int ii = 0; ii < 100; ii++)
        {
            GameObject goToken = Instantiate(goSource) as GameObject;
            goToken.transform.SetParent(this.transform);
            JumpAndGo script = goToken.GetComponent<JumpAndGo>();
            script.Init(new Vector2(10000, 10000), _tokenRewards);
            _tokenRewards.Push(script);
            goToken.SetActive(false);
        }

        Reset();
        // Starts the ad cooldown with the shorter first-start value, so no ad box can appear right
        // after launch.
        _upgradeC.StartUpgradeWithRemainTime(INDEX_ADS, TIME_NOT_SHOW_ADS_FIRST_START, false);
    }



    public void Reset()
    {
        double endAtTime = BTLocalUser.Instance.GetLoadedTimeAttendReward();
        double nowTime = Formula.GetUnixTimeStampUTC();

        // Despite its name, this is time elapsed past the saved end. For example, end 1000 and now
        // 1200 give 200, which is above 0, so the relax timer starts; otherwise the play timer
        // resumes up to the saved end.
        double remainTime = nowTime - endAtTime;

        if (remainTime > 0)
        {
            _upgradeC.StartUpgradeWithRemainTime(INDEX_REWARD_PLAY_RELAX, DURATION_REWARD_PLAY_RELAX, false);
        }
        else
        {
            _upgradeC.StartUpgrade(INDEX_REWARD_PLAY, endAtTime, false);
        }
    }


    public double GetRewardAttendTime()
    {
        return _upgradeC.GetEndTime(INDEX_REWARD_PLAY);
    }


    public void StartRewardAttendTimer()
    {
        _upgradeC.StartUpgradeWithRemainTime(INDEX_REWARD_PLAY, DURATION_REWARD_PLAY + 15, false);
    }


    public void ResetBoxPos(IList boxposList)
    {
        // An empty list leaves _box and _isTouched as they were.
        if (boxposList.Count <= 0)
            return;
        
        // Values 0 to 2 out of 0 to 9 give a 3-in-10 chance of no box; clearing _box makes
        // CheckClickBox ignore taps.
        int isExist = UnityEngine.Random.Range(0, 10);
        if (isExist < 3)
        {
            _box = null;
            return;
        }

        int ctPos = UnityEngine.Random.Range(0, boxposList.Count);
        string strPos = (string)boxposList[ctPos];
        // Each entry is read as "x,y"; a part that fails to parse becomes 0.
        string[] randList = strPos.Split(',');

        float x_pos;
        float.TryParse(randList[0], out x_pos);
        float y_pos;
        float.TryParse(randList[1], out y_pos);

        Vector2 posBox = new Vector2(x_pos, y_pos);

        // With no ad cooldown, the odds are ad 1/2, then diamond 4/10 of the rest (1/5 overall)
        // and gold 3/10 overall; during the cooldown they are diamond 4/10 and gold 6/10.
        BoxType type = BoxType.GOLD;
        if (false == _upgradeC.IsExist(0))
        {
            int rand = UnityEngine.Random.Range(0, 4);
            if (rand < 2)
            {
                type = BoxType.ADS;
            }
        }

        if (type != BoxType.ADS)
        {
            int rand = UnityEngine.Random.Range(0, 10);
            if (rand < 4)
            {
                type = BoxType.DIA;
            }
        }

        SpawnBox(posBox, type);
        _isTouched = false;
    }


    void SpawnBox(Vector2 pos, BoxType type)
    {
        GameObject goSource = Instantiate(Resources.Load("ingame/box")) as GameObject;
        goSource.transform.SetParent(BTGameController.Instance.m_allObjects.transform);
        _box = goSource.GetComponent<BTBox>();
        _box.Init(type);
        // Depth comes from the ground z-order at the box position.
        goSource.transform.localPosition = new Vector3(pos.x, pos.y, BTZOrderController.GetZOrderForGroundObject(pos));
    }


    IEnumerator GiveBoxDia(int randDia)
    {
        // Waits 1.8 seconds, then credits the diamonds and saves the user data.
        yield return new WaitForSeconds(1.8f);
        BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(randDia));
        BTLocalUser.Instance.SaveMB();

        BTValueChangeDetector.Instance.Detect_Value_Int(V_ETC.TOTAL_DIA_ACUMULATED, randDia);
    }


    /// <summary>
    /// Credits a fixed 20 diamonds after 1.1 seconds; unlike GiveBoxDia, it does not call SaveMB.
    /// </summary>
    IEnumerator GiveDia20()
    {
        yield return new WaitForSeconds(1.1f);
        BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(20));
        BTValueChangeDetector.Instance.Detect_Value_Int(V_ETC.TOTAL_DIA_ACUMULATED, 20);
    }


    public void GiveBoxGold()
    {
        // Gold is the last per-second reward, raised to at least 10, times 15; for example, 4 per
        // second becomes 10 and then 150.
        BTDouble rewardGold = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
        if (rewardGold.IsLess(new BTDouble(10)))
            rewardGold.AssignIntNum(10);
        rewardGold.Multiple(15);
        BTLocalUser.Instance.AddToken(TOKEN.GOLD, rewardGold);

        BTValueChangeDetector.Instance.Detect_Value_String(V_ETC.TOTAL_GOLD_ACUMULATED, rewardGold.GetStringNum());
    }


    #region ADS
    void GiveAds()
    {
        // The ad runs only from the popup's confirm callback.
        PopupManager.Instance.Show(POPUP.COMMON_STRICT, 1, (int)POPUP_COMMON.AD_SHOW_NOW, () =>
        {
            PopupManager.Instance.CloseLastPopup();

            ShowRewardedAd();

            Analytics.CustomEvent("ShowAd", new Dictionary<string, object> { { "timing", "box" } });
        });
        // The cooldown starts as soon as the box is opened, whether or not the popup is confirmed.
        _upgradeC.StartUpgradeWithRemainTime(0, TIME_NOT_SHOW_ADS, false);
    }


    void ShowRewardedAd()
    {
        // Tries the Unity Ads rewarded placement first, then AdMob, and otherwise shows the no-ad
        // popup and still grants 20 diamonds.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult_Box };
            Advertisement.Show("rewardedVideo", options);
        }
        else//START ADMOB
        {
            if (BTGameController.Instance.IsLoadedAdmob())
            {
                BTGameController.Instance.ShowAdmob();
            }
            else
            {
                PopupManager.Instance.Show(POPUP.NO_AD, 0, 0, null);
                StartCoroutine(GiveDia20());
            }
        }
    }


    void HandleShowResult_Box(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                PopupManager.Instance.Show(POPUP.NO_AD, 0, 0, null);
                break;
        }

        // Every result, Failed included, grants the 20 diamonds.
        StartCoroutine(GiveDia20());
    }
    #endregion //ADS


    //!!Touch Input
    public void CheckClickBox(Vector2 pos)
    {
        if (_isTouched)
            return;
        if (null == _box)
            return;

        bool isClicked = _box.CheckClick(pos);
        Vector2 posBox = _box.GetPos();
        if (isClicked)
        {
            _isTouched = true;
            switch (_box._type)
            {
                case BoxType.GOLD:
                    StartCoroutine(SpreadGolds(posBox));
                    break;
                case BoxType.DIA:
                    GetComponent<AudioSource>().PlayOneShot(m_sound_dia);
                    // Integer Range excludes the upper bound, so this gives 1 to 4 diamonds, with
                    // one pooled token per diamond.
                    int num = UnityEngine.Random.Range(1, 5);
                    for (int ii = 0; ii < num; ii++)
                    {
                        JumpAndGo jump = _tokenRewards.Pop();
                        jump.gameObject.SetActive(true);
                        jump.Reset(TOKEN.DIAMOND, posBox);
                    }
                    StartCoroutine(GiveBoxDia(num));
                    break;
                case BoxType.ADS:
                    BTLambdaAPI.Instance.CallStartGetMail();
                    GiveAds();
                    break;
                default:
                    break;
            }
        }
    }


    IEnumerator SpreadGolds(Vector2 boxPos)
    {
        GetComponent<AudioSource>().PlayOneShot(m_sound_coins);
        // Over 30 frames, one token is popped per frame while the pool has any left; the coins
        // spread only along x.
        for (int ii = 0; ii < 30; ii++)
        {
            yield return null;
            if (_tokenRewards.Count > 0)
            {
                JumpAndGo jump = _tokenRewards.Pop();
                jump.gameObject.SetActive(true);
                jump.Reset(TOKEN.GOLD, new Vector2(boxPos.x + _randX[ii % 12], boxPos.y));
            }
        }

        // Gold is credited one second after the last token launches.
        yield return new WaitForSeconds(1f);
        GiveBoxGold();
    }


    //!!Daily Reward 
    public void ClickDailyDiaReward(Vector2 pos)
    {
        int rand = UnityEngine.Random.Range(0, _randList.Length);
        int diaNum = _randList[rand];

        PopupManager.Instance.Show(POPUP.FX_DAILY_REWARD, 0, diaNum, null);
        // Only the diamond amount is passed to the popup and the credit; the tapped position is
        // not used for effects.
        StartCoroutine(GiveBoxDia(diaNum));
    }


    IEnumerator SpreadDias(Vector2 boxPos, int num)
    {
        for (int ii = 0; ii < num; ii++)
        {
            yield return null;
            // One diamond effect per frame, offset on both axes by the repeating tables.
            JumpAndGo jump = _tokenRewards.Pop();
            jump.gameObject.SetActive(true);
            jump.Reset(TOKEN.DIAMOND, new Vector2(boxPos.x + _randX[ii % 12], boxPos.y + _randY[ii % 5]));
        }
    }


    public void CompleteMethod(int index)
    {
        // The finished play timer starts the relax timer, and the finished relax timer shows the
        // attendance reward; other indexes do nothing.
        if (index == INDEX_REWARD_PLAY)
        {
            _upgradeC.StartUpgradeWithRemainTime(INDEX_REWARD_PLAY_RELAX, DURATION_REWARD_PLAY_RELAX, false);
        }
        else if (index == INDEX_REWARD_PLAY_RELAX)
        {
            _attendRewardGO.SetActive(true);
        }
    }
}
