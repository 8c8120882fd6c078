/*
 * Wraps Google Play Games sign-in, leaderboards and achievements in one object that survives scene
 * loads. Start keeps the first instance, activates the platform and signs in automatically unless
 * the stored GPLoginChoice preference is "false"; login and logout write that preference. The show
 * methods open the leaderboard or achievement UI, and if the user is signed out they authenticate
 * first and try again once on success. sendData and Update read game statistics from PlayerPrefs,
 * posting scores as a chain and unlocking speed achievements as maxSpeed passes thresholds.
 */
using GooglePlayGames;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPServices : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Start; later copies destroy themselves, so callers reach
    /// the surviving object through this property.
    /// </summary>
    public static GPServices Instance { get; private set; }

    /// <summary>
    /// Per-run flags that stop an achievement being reported again after a report succeeds. They
    /// are not saved, so after a restart each threshold already reached is reported once more.
    /// </summary>
    private bool achieveStatus500=false;
    private bool achieveStatus1000 = false;
    private bool achieveStatus1500 = false;
    private bool achieveStatus2000 = false;
    private bool achieveStatus2500 = false;
    private bool achieveStatus3000 = false;

    private int speed;

    // Use this for initialization
    void Start(){
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            PlayGamesPlatform.Activate();
            // On first launch the choice defaults to automatic sign-in; only an explicit logout
            // stores "false".
            if (!PlayerPrefs.HasKey("GPLoginChoice")){
                PlayerPrefs.SetString("GPLoginChoice", "true");
            }
            if (PlayerPrefs.GetString("GPLoginChoice").Equals("true"))
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                    }
                });
            }
        }
    }

    public void login(){
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
            }
        });
        // Written before the asynchronous authentication result arrives, so auto sign-in is
        // re-enabled even if this attempt fails.
        PlayerPrefs.SetString("GPLoginChoice", "true");
        PlayerPrefs.Save();
        Debug.Log("login");
    }

    public void logout(){
        PlayGamesPlatform.Instance.SignOut();
        PlayerPrefs.SetString("GPLoginChoice","false");
        PlayerPrefs.Save();
        Debug.Log("logout");
    }


    /// <summary>
    /// Falls back to loginShowLeaderboard when signed out. That method calls back here only on
    /// success, so a failed sign-in ends the chain instead of looping.
    /// </summary>
    public void showLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
            Debug.Log("showLeaderboard");
        }
        else
        {
            loginShowLeaderboard();
        }
    }

    public void loginShowLeaderboard()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                showLeaderBoard();
            }
            else
            {
            }
        });
    }

    /// <summary>
    /// Same sign-in-then-retry pattern as showLeaderBoard, for the achievements UI.
    /// </summary>
    public void showAchievement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
            Debug.Log("showAchievemnet");
        }
        else
        {
            loginShowAchievement();
        }
    }

    public void loginShowAchievement()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                showAchievement();
            }
            else
            {
            }
        });
    }


    /// <summary>
    /// Each score is posted only after the previous one succeeds, in the order max speed, total
    /// spins, total coins, so one failure skips the rest. Missing PlayerPrefs keys read as 0.
    /// </summary>
    public void sendData(){
        Social.ReportScore(PlayerPrefs.GetInt("maxSpeed"), "LEADERBOARD_MAX_SPEED_ID", (bool success1) =>
   {
       if (success1)
       {
           Social.ReportScore(PlayerPrefs.GetInt("totalSpins"), "LEADERBOARD_TOTAL_SPINS_ID", (bool success2) =>
            {
                if (success2)
                {
                    Social.ReportScore(PlayerPrefs.GetInt("totalCoins"), "LEADERBOARD_TOTAL_COINS_ID", (bool success) =>
                    {
                    });
                }
           });
       }
   });
    }

    /// <summary>
    /// Polls maxSpeed every frame. A flag is set only when its report callback returns success, so
    /// until then the same threshold is reported again on later frames. Example: maxSpeed 1200
    /// sends the 500 and 1000 reports and skips the rest.
    /// </summary>
    void Update(){
        speed = PlayerPrefs.GetInt("maxSpeed");
        if (speed>=500 && !achieveStatus500)
        {
            Social.ReportProgress("ACHIEVEMENT_SPEED_500_ID", 100.0f, (bool success1) =>
           {
               if (success1)
               {
                   achieveStatus500 = true;
               }
           });
        }

        if (speed >= 1000 && !achieveStatus1000)
        {
            Social.ReportProgress("ACHIEVEMENT_SPEED_1000_ID", 100.0f, (bool success2) =>
            {
                if (success2)
                {
                    achieveStatus1000 = true;
                }
            });
        }

        if (speed >= 1500 && !achieveStatus1500)
        {
            Social.ReportProgress("ACHIEVEMENT_SPEED_1500_ID", 100.0f, (bool success3) =>
           {
               if (success3)
               {
                   achieveStatus1500 = true;
               }
           });
        }

        if (speed >= 2000 && !achieveStatus2000)
        {
            Social.ReportProgress("ACHIEVEMENT_SPEED_2000_ID", 100.0f, (bool success4) =>
            {
                if (success4)
                {
                    achieveStatus2000 = true;
                }
            });
        }

        if (speed >= 2500 && !achieveStatus2500)
        {
            Social.ReportProgress("ACHIEVEMENT_SPEED_2500_ID", 100.0f, (bool success5) =>
            {
                if (success5)
                {
                    achieveStatus2500 = true;
                }
            });
        }

        if (speed >= 2980 && !achieveStatus3000)
        {
            Social.ReportProgress("ACHIEVEMENT_SPEED_3000_ID", 100.0f, (bool success6) =>
            {
                if (success6)
                {
                    achieveStatus3000 = true;
                }
            });
        }
    }
}
