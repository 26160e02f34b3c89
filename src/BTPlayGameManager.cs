/*
 * Connects the game to Google Play Games for sign-in, achievements and leaderboards through a
 * singleton that persists across scenes. Init configures and activates the platform, creates the
 * achievement cache and starts sign-in. A successful sign-in passes the platform id to BTLocalUser
 * and fills the cache with each achievement's completed flag. The SendArch_ methods compare
 * running totals with fixed thresholds and report the achievements the cache does not mark
 * complete. The report and show methods first try to sign in when the user is not authenticated.
 * Init must run before any cache lookup, because _archievements is null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

public class BTPlayGameManager : MonoBehaviour {

    /// <summary>
    /// Maps achievement id to its completed flag. It is filled only by the load that runs after a
    /// successful sign-in.
    /// </summary>
    private Dictionary<string, bool> _archievements;

    private static BTPlayGameManager instance;

    /// <summary>
    /// Creates a host GameObject and component on first access when none exists yet, so callers
    /// never get null.
    /// </summary>
    public static BTPlayGameManager Instance {
        get {
            if(instance == null) {
                GameObject go = new GameObject("BTPlayGameManager");
                instance = go.AddComponent<BTPlayGameManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// The first instance survives scene loads, and Destroy(this) removes only a later duplicate
    /// component, not its GameObject.
    /// </summary>
    void Awake () {
        if(instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else if(instance != this) {
            Debug.LogWarning("A singleton already exists! Destroying new one.");
            Destroy(this);
        }
	}

    /// <summary>
    /// The builder sets no options, so the default configuration is used. InitializeInstance must
    /// come before Activate, which makes Play Games the backend behind the Social calls below.
    /// </summary>
    public void Init() {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();

        // The cache is created before sign-in starts because the achievement-load callback writes
        // into it.
        _archievements = new Dictionary<string, bool>();

        LoginPlatform();

    }

    public void LoginPlatform() {
        // Authenticate is asynchronous, so the platform id and the cache are set later, and only
        // when sign-in succeeds.
        Social.localUser.Authenticate((bool success) => {
            if(success) {
                string userInfo = "Username: " + Social.localUser.userName +
                    
                    "\nUser ID: " + Social.localUser.id +

                    "\nIsUnderage: " + Social.localUser.underage;

                Debug.Log("userInfo : " + userInfo);

                BTLocalUser.Instance.SetPlatformId(Social.localUser.id);
                Social.LoadAchievements(achievements => {
                    // With no achievements returned the cache stays empty, and
                    // IsCompleteArchievement then returns false for every id.
                    if(achievements.Length > 0) {
                        Debug.Log("Got " + achievements.Length + " achievement instances");
                        string myAchievements = "My achievements:\n";
                        foreach(IAchievement achievement in achievements) {
                            myAchievements += "\t" +
                                achievement.id + " " +
                                achievement.percentCompleted + " " +
                                achievement.completed + " " +
                                achievement.lastReportedDate + "\n";
                            // Dictionary.Add throws on a key that is already present, so each id
                            // must not be in the cache yet when this runs.
                            _archievements.Add(achievement.id, achievement.completed);
                        }

                    }
                });
            }
        });
    }

    /// <summary>
    /// Returns false both for ids missing from the cache and for ids loaded as not completed.
    /// </summary>
    public bool IsCompleteArchievement(string achivementId) {
        if(_archievements.ContainsKey(achivementId)) {
            return _archievements[achivementId];
        }
        return false;
    }


    /// <summary>
    /// Does nothing when the user is not signed in, with no sign-in attempt. Example: a total of
    /// 120 reports REINFORCE_1 (at least 10), SUCREINFORCE_1 (at least 30), FAILREINFORCE_1 (at
    /// least 50) and REINFORCE_2 (at least 100), skipping any the cache marks complete. The same
    /// total drives the reinforce, success and failure achievements.
    /// </summary>
    public void SendArch_Reinforce(int totalReinforce) {

        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            if(totalReinforce >= 10 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_1")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_1");
            }
            if(totalReinforce >= 100 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_2")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_2");
            }
            if(totalReinforce >= 1000 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_3")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_3");
            }
            if(totalReinforce >= 1500 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_4")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_4");
            }
            if(totalReinforce >= 2000 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_5")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REINFORCE_5");
            }

            if(totalReinforce >= 30 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_SUCREINFORCE_1")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_SUCREINFORCE_1");
            }
            if(totalReinforce >= 300 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_SUCREINFORCE_2")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_SUCREINFORCE_2");
            }
            if(totalReinforce >= 50 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_FAILREINFORCE_1")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_FAILREINFORCE_1");
            }
            if(totalReinforce >= 500 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_FAILREINFORCE_2")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_FAILREINFORCE_2");
            }
        }
    }

    /// <summary>
    /// Example: a total of 7 reports REV_1 and REV_2 and leaves the higher tiers for 10, 50 and
    /// 100.
    /// </summary>
    public void SendArch_Rev(int totalRev) {
        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            if(totalRev >= 1 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REV_1")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REV_1");
            }
            if(totalRev >= 5 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REV_2")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REV_2");
            }
            if(totalRev >= 10 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REV_3")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REV_3");
            }
            if(totalRev >= 50 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REV_4")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REV_4");
            }
            if(totalRev >= 100 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_REV_5")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_REV_5");
            }
        }
    }

    /// <summary>
    /// Each tier's threshold is ten times the previous one. For example, 25000 reaches tiers 1 to
    /// 3, at 100, 1000 and 10000.
    /// </summary>
    public void SendArch_GetSoulStone(int totalSoulStone) {

        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            if(totalSoulStone >= 100 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_1")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_1");
            }
            if(totalSoulStone >= 1000 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_2")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_2");
            }
            if(totalSoulStone >= 10000 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_3")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_3");
            }
            if(totalSoulStone >= 100000 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_4")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_4");
            }
            if(totalSoulStone >= 1000000 && !IsCompleteArchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_5")) {
                DoneAchievement("YOUR_ACHIEVEMENT_ID_SOULSTONE_5");
            }
        }
    }

    /// <summary>
    /// Reports 100 percent progress, which completes the achievement. When the user is not signed
    /// in, it tries sign-in first and reports only if that succeeds; otherwise nothing is reported.
    /// </summary>
    public void DoneAchievement(string achievemanetId) {

        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            Social.ReportProgress(achievemanetId, 100.0f, (bool success) => {
                Debug.Log("Social.ReportProgress DoneAchievement:" + achievemanetId);
            });
        } else {
            Social.localUser.Authenticate((bool success) => {
                if(success) {
                    Social.ReportProgress(achievemanetId, 100.0f, (bool successReportProgress) => {
                        Debug.Log("Social.ReportProgress DoneAchievement:" + achievemanetId + " success: " + successReportProgress);
                    });
                }
            });
        }
    }

    /// <summary>
    /// If sign-in fails, a POPUP.COMMON popup is shown instead of the achievements screen.
    /// </summary>
    public void ShowAchievement() {

        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        } else {
            Social.localUser.Authenticate((bool success) => {
                if(success) {
                    PlayGamesPlatform.Instance.ShowAchievementsUI();
                } else {
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 48, null);
                }
            });
        }

    }

    /// <summary>
    /// Both score helpers only pick the leaderboard id and pass the value to ReportScore.
    /// </summary>
    public void SendScore_MaxStage(int maxStage) {
        ReportScore("YOUR_LEADERBOARD_ID_MAXSTAGE", maxStage);
    }

    public void SendScore_Rating(int rating) {
        ReportScore("YOUR_LEADERBOARD_ID_RATING", rating);
    }

    /// <summary>
    /// Follows the same pattern as DoneAchievement: it reports directly when signed in, otherwise
    /// it tries sign-in and reports only on success. Social.ReportScore takes the score before the
    /// board id.
    /// </summary>
    public void ReportScore(string leaderboardId,int score) {

        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            Social.ReportScore(score, leaderboardId, (bool success) => {
                Debug.Log("Social.ReportScore :" + success);
            });
        } else {
            Social.localUser.Authenticate((bool success) => {
                if(success) {
                    Social.ReportScore(score, leaderboardId, (bool successReportScore) => {
                        Debug.Log("Social.ReportScore :" + successReportScore);
                    });
                }
            });
        }
    }

    /// <summary>
    /// Mirrors ShowAchievement, showing the leaderboard screen when signed in or after a successful
    /// sign-in, and the common popup if sign-in fails.
    /// </summary>
    public void ShowLeaderBoard() {

        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        } else {
            Social.localUser.Authenticate((bool success) => {
                if(success) {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI();
                } else {
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 48, null);
                }
            });
        }

    }

}
