/*
 * Pays coins for time away from the game and runs the offline-earner upgrade panel. The last-seen
 * moment is kept in PlayerPrefs under oldDT as a DateTime.ToBinary string. Start turns the gap
 * since then into coins at currState per minute, capped at 12 hours, and shows the collect panel
 * after one second. A self-restarting coroutine rewrites oldDT every 30 seconds and reschedules
 * reminder notifications. The upgrade pair works like the other upgrade panels: the refresh caches
 * the next rate and its price, and the button commits them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;

public class offlineEarnerController : MonoBehaviour
{
    public static offlineEarnerController Instance { get; private set; }

    public TextMeshProUGUI offlineLevel;
    public TextMeshProUGUI DescriptionCurrentState;
    public TextMeshProUGUI currentState;
    public TextMeshProUGUI nextStateAfterUpgrade;
    public TextMeshProUGUI coinRequired;
    
    public GameObject UpgradeBtnState;
    public GameObject upgradeAvailableArrow;

    private int stateAfterUpgrade;
    private int coinReq;

    [Space]
    [Header("Offline Earner Panel")]
    public GameObject offlineEarnerPanel;
    public GameObject coinAnimationPanel;
    public TextMeshProUGUI offlineCoinEarned;
    public TextMeshProUGUI offlineCoinBtnTxt;
    public GameObject offlineTime;

    /// <summary>
    /// Stays 0 when no oldDT exists or the stored time is not in the past, so the collect panel is
    /// skipped.
    /// </summary>
    private int offlineEarningOfUser;

    public GameObject sunburst;

    private DateTime currentDT;
    private DateTime oldDT;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;

        if (!PlayerPrefs.HasKey("offlineLevel"))
        {
            PlayerPrefs.SetInt("offlineLevel",1);
        }
        if (!PlayerPrefs.HasKey("currState"))
        {
            PlayerPrefs.SetInt("currState",1);
        }


        currentDT = System.DateTime.Now;

        // A first launch has no oldDT yet, so no offline pay is given then.
        if (PlayerPrefs.HasKey("oldDT"))
        {
            oldDT = System.DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("oldDT")));

            System.TimeSpan diffOfDate = currentDT.Subtract(oldDT);
            
            if(diffOfDate.TotalMinutes > 0)
            {
                if(diffOfDate.TotalMinutes < 720)
                {
                    // The cast truncates the minutes before multiplying: 90.7 minutes at 3
                    // coins/min pays 90*3 = 270.
                    offlineEarningOfUser = (int)diffOfDate.TotalMinutes * PlayerPrefs.GetInt("currState");
                }
                else
                {
                    // Any gap of 720 minutes or more pays a flat 12 hours' worth.
                    offlineEarningOfUser = 720 * PlayerPrefs.GetInt("currState");
                }
            }

            // A result of exactly 1 coin is not offered.
            if(offlineEarningOfUser > 1)
            {
                StartCoroutine(delayShowOfflinePanel());
            }
            
            offlineTime.GetComponent<TextMeshProUGUI>().text = "offlineTime : " + diffOfDate.TotalMinutes.ToString();
        }
        // Started whether or not oldDT existed, so the first save after 30 seconds creates the
        // key.
        StartCoroutine(saveTimeEvery30Sec());
    }


    void Update()
    {
        // Turns the sunburst 5 degrees per second about its z axis, regardless of frame rate.
        sunburst.transform.Rotate(new Vector3(0,0,Time.deltaTime * 5));
    }


    IEnumerator delayShowOfflinePanel()
    {
        Debug.Log("waiting for 1 sec");
        yield return new WaitForSeconds(1);

        offlineCoinEarned.text = coinCalculation(offlineEarningOfUser);
        offlineCoinBtnTxt.text = coinCalculation(offlineEarningOfUser);

        offlineEarnerPanel.SetActive(true);
    }

    public void collectButtonPressOfflineEarnerPanel()
    {
        spin.Instance.coinLerpIncrement(spin.Instance.coinValue , offlineEarningOfUser);
        offlineEarnerPanel.SetActive(false);

        GC.Collect();

        // Resetting oldDT to now means later measurements start from the moment of collection.
        PlayerPrefs.SetString("oldDT", System.DateTime.Now.ToBinary().ToString());
        
        StartCoroutine(showCoinAnimationPanel());
    }

    IEnumerator showCoinAnimationPanel()
    {
        coinAnimationPanel.SetActive(true);
        yield return new WaitForSeconds(2);
        coinAnimationPanel.SetActive(false);
    }



    /// <summary>
    /// Each pass waits 30 seconds, saves the current time, then replaces pending notifications with
    /// reminders priced at 240, 480 and 660 minutes of earnings. These match 4, 8 and 11 hours at
    /// the current rate; with currState 2 the 8-hour reminder shows 960. Each pass ends by starting
    /// a fresh copy of itself, so the loop runs for the object's lifetime.
    /// </summary>
    IEnumerator saveTimeEvery30Sec()
    {
        yield return new WaitForSeconds(30);
        PlayerPrefs.SetString("oldDT", System.DateTime.Now.ToBinary().ToString());

        Notification.Instance.CancelAll();
        yield return new WaitForSeconds(2);
        Notification.Instance.ScheduleNotification4hr(coinCalculation(240 * PlayerPrefs.GetInt("currState")));
        yield return new WaitForSeconds(1);
        Notification.Instance.ScheduleNotification8hr(coinCalculation(480 * PlayerPrefs.GetInt("currState")));
        yield return new WaitForSeconds(1);
        Notification.Instance.ScheduleNotification11hr(coinCalculation(660 * PlayerPrefs.GetInt("currState")));

        StartCoroutine(saveTimeEvery30Sec());
    }




    
    
    public void updateOfflineEarnerPanelData()
    {
        offlineLevel.text = "[" + PlayerPrefs.GetInt("offlineLevel") + "]";
        currentState.text = "" + PlayerPrefs.GetInt("currState");
        
        DescriptionCurrentState.text = "EARNING " +  PlayerPrefs.GetInt("currState") + " COINS/MIN WHEN OFFLINE.\nMAX 12 HOURS";
        
        // The new rate is the current rate plus the level, so a rate of 4 at level 3 becomes 7.
        stateAfterUpgrade = PlayerPrefs.GetInt("currState") + PlayerPrefs.GetInt("offlineLevel");
        
        nextStateAfterUpgrade.text = "" + stateAfterUpgrade;
        
        
        // offline Earner Upgrade Panel
        coinReq = 12 * PlayerPrefs.GetInt("offlineLevel") *  PlayerPrefs.GetInt("currState") * spin.Instance.multiplierValue;
        
        // coinReq is 12 × level × rate × spin multiplier, so level 2, rate 3 and multiplier 1 cost
        // 72 coins.
        coinRequired.text = coinCalculation(coinReq);

        if(spin.Instance.coinValue >= coinReq)
        {
            UpgradeBtnState.GetComponent<Button>().interactable = true;
            upgradeAvailableArrow.SetActive(true);
            
        }
        else
        {
            UpgradeBtnState.GetComponent<Button>().interactable = false;
            upgradeAvailableArrow.SetActive(false);
        }
    }


    public void OfflinePanelUpgradeBtn()
    {
        PlayerPrefs.SetInt("currState",stateAfterUpgrade);
        PlayerPrefs.SetInt("offlineLevel",PlayerPrefs.GetInt("offlineLevel") + 1);
        
        // decreasing coin Value
        spin.Instance.coinLerpIncrement(spin.Instance.coinValue,-coinReq);

        // The button stays disabled until updateOfflineEarnerPanelData is called again.
        UpgradeBtnState.GetComponent<Button>().interactable = false;

        // setting analytics
        string eventName = "OfflineEarner";
        var eventData = new Dictionary<string, object>();
        eventData.Add("offlineLevelState",PlayerPrefs.GetInt("offlineLevel"));
        Analytics.CustomEvent(eventName, eventData);
    }

    

    //Shortens amounts above 1000 with a K suffix
    private string coinCalculation(int n){
        if(n>1000){
            return ((float)n/1000).ToString("F2") + "K";
        }else{
            return n.ToString();
        }
    }
    
    
    // returns milliseconds since boot
    public static long ElapsedTime()
    {
        // Off Android the result is 0. On Android it comes from SystemClock.elapsedRealtime, which
        // keeps counting through deep sleep and ignores wall-clock changes.
        if (Application.platform != RuntimePlatform.Android)
            return 0;

        AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.os.SystemClock");
        return androidJavaClass.CallStatic<long>("elapsedRealtime");
    }

}
