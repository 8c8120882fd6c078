/*
 * Sets up app-wide options and handles the settings-panel actions. Awake fixes the frame rate,
 * locks portrait orientation and seeds the sound preference. Three seconds into Start, it rolls
 * the first on-screen reward, saves a screenshot and begins polling for the rewarded-ad button.
 * Reward amounts are picked from randomReward and scaled by the spin multiplier. Ads go through
 * adManager and sharing goes through MobileNativeShare.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using EasyMobile;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class settingsManager : MonoBehaviour
{
    public static settingsManager Instance { get; private set; }

    public TextMeshProUGUI settingRewardText;
    public TextMeshProUGUI onScreenRewardText;
    public GameObject onScreenRewardBtn;

    public TextMeshProUGUI settingSoundText;
    public GameObject settingSoundImg;

    public Sprite SoundON_Img;
    public Sprite SoundOFF_Img;

    private string ScreenshotPath;

    public GameObject gameExitPanel;

    [HideInInspector] 
    public int rewardValue;
    [HideInInspector] 
    public int OnScreenRewardValue;
    
    private int[] randomReward = {500,450,400,350,300,250,200,150};


    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.orientation = ScreenOrientation.Portrait;
        
        if(!PlayerPrefs.HasKey("sounds")){
            PlayerPrefs.SetString("sounds","ON");
        }
    }

    IEnumerator Start()
    {

        Instance = this;

        yield return new WaitForSeconds(3);
        // Random.Range with ints excludes its upper bound, so any of the eight entries can be
        // picked. For example, 300 with multiplier 2 gives (int)(300 × 1.818) = 545.
        OnScreenRewardValue = (int) (randomReward[Random.Range(0,randomReward.Length)] * (spin.Instance.multiplierValue / 1.1f));
        StartCoroutine(saveScreenshot());
        StartCoroutine(rewardedAdChecker());
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Unity reports the Android back button as Escape, so pressing back opens the exit
            // prompt.
            gameExitPanel.SetActive(true);
        }
    }

    IEnumerator rewardedAdChecker()
    {
        yield return new WaitForSeconds(2);

        // Checked every 2 seconds: the button appears only when an ad is loaded and more than 10
        // seconds have passed since startup.
        if(adManager.Instance.isAdLoadedForShow() && Time.realtimeSinceStartup > 10)
        {
            onScreenRewardText.text = "Watch & Get\n" + coinCalculation(OnScreenRewardValue) + " coins";
            onScreenRewardBtn.SetActive(true);
        }
        else
        {
            onScreenRewardBtn.SetActive(false);
        }

        StartCoroutine(rewardedAdChecker());
    }

    public void onScreenRewardBtnClick()
    {
        // Pays the amount shown on the button, then rolls a new amount for the next offer.
        onScreenRewardBtn.SetActive(false);
        adManager.Instance.ShowRewarded(OnScreenRewardValue);
        OnScreenRewardValue = (int) (randomReward[Random.Range(0,randomReward.Length)] * (spin.Instance.multiplierValue / 1.1f));
    }


    public void gameExitBtnYES()
    {
        // Saving oldDT before quitting lets offlineEarnerController measure the time away from
        // this moment.
        PlayerPrefs.SetString("oldDT", System.DateTime.Now.ToBinary().ToString());
        Application.Quit();
    }

    public void gameExitBtnNO()
    {
        gameExitPanel.SetActive(false);
    }

    public void updateSettingPanel()
    {
        // Re-rolled on every refresh, including each sound toggle, so the offered amount changes
        // whenever the panel is redrawn.
        rewardValue = (int) (randomReward[Random.Range(0,randomReward.Length)] * (spin.Instance.multiplierValue / 1.1f));
        
        settingRewardText.text = "Get " + coinCalculation(rewardValue) + " Coins";

        // Any stored value other than ON is treated as off.
        if(PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            settingSoundText.text = "Sounds ON";
            settingSoundImg.GetComponent<Image>().sprite =  SoundON_Img;

        }
        else
        {
            settingSoundText.text = "Sounds OFF";
            settingSoundImg.GetComponent<Image>().sprite =  SoundOFF_Img;
        }



    }


    private string coinCalculation(int n){
        if(n>1000){
            return ((float)n/1000).ToString("F2") + "K";
        }else{
            return n.ToString();
        }
    }

    public void rewardBtn()
    {
        adManager.Instance.ShowRewarded(rewardValue);
    }

    public void soundBtn()
    {
        if(PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            PlayerPrefs.SetString("sounds","OFF");
        }
        else
        {
            PlayerPrefs.SetString("sounds","ON");
        }

        updateSettingPanel();
    }

    public void rateBtn()
    {
        Application.OpenURL("market://details?id=com.dorbevia.fidgetspinner");
    }

    public void privacyPolicy()
    {
        Application.OpenURL("http://dorbevia.example/tordalor-games-privacy-policy/");
    }

    public void shareBtnGameOverPanel()
    {
        string message = "Hey Friends, "+ spin.Instance.spinNormalize +" was my last spin count. It's Fun!";
        StartCoroutine(CROneStepSharing(message));
    }

    IEnumerator CROneStepSharing(string message)
    {
        // Waiting for end of frame lets the screenshot capture the fully rendered frame.
        yield return new WaitForEndOfFrame();

        MobileNativeShare.ShareScreenshot("TORDALOR_Fidget_Spinner",message, string.Empty );
    }


    public void shareBtn()
    {
        // ScreenshotPath is set only by saveScreenshot, about three seconds after Start; before
        // that, sharing only logs a message.
        if (!string.IsNullOrEmpty(ScreenshotPath))
        {
                MobileNativeShare.ShareImage(ScreenshotPath, "Hey Friends! I am playing 'TORDALOR Fidget Spinner' on my android", string.Empty);
        }
        else
        {
                Debug.Log("Please save a screenshot first.");
        }
    }

    IEnumerator saveScreenshot()
    {
        yield return new WaitForEndOfFrame();
        ScreenshotPath = MobileNativeShare.SaveScreenshot("TORDALOR_FidgetSpinner");
    }






}
