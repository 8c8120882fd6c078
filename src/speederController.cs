/*
 * Drives the speed upgrade panel. Start seeds speedLevel and currSpeed at 1. updateSpeedPanelData
 * derives the next speed and its coin price from PlayerPrefs and the spin multiplier.
 * speedUpgradeBtn commits them, charges the coins and logs an analytics event. The button reuses
 * the refreshed values, so the panel must be refreshed before each upgrade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using TMPro;
using UnityEngine.UI;

public class speederController : MonoBehaviour
{
    public static speederController Instance { get; private set; }

    public TextMeshProUGUI speedLevel;
    public TextMeshProUGUI currentSpeed;
    public TextMeshProUGUI nextSpeedAfterUpgrade;
    public TextMeshProUGUI coinRequired;
    
    public GameObject UpgradeBtnState;
    public GameObject upgradeAvailableArrow;

    private int speedAfterUpgrade;
    public int coinReq;
    
    
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;

        if (!PlayerPrefs.HasKey("speedLevel"))
        {
            PlayerPrefs.SetInt("speedLevel",1);
        }
        if (!PlayerPrefs.HasKey("currSpeed"))
        {
            PlayerPrefs.SetInt("currSpeed",1);
        }
    }

    void Update()
    {
        
    }
    
    
    public void updateSpeedPanelData()
    {
        speedLevel.text = "[" + PlayerPrefs.GetInt("speedLevel") + "]";
        currentSpeed.text = "" + PlayerPrefs.GetInt("currSpeed");
        
        // Speed rises by the current level, so speed 4 at level 3 upgrades to 7.
        speedAfterUpgrade = PlayerPrefs.GetInt("currSpeed") + PlayerPrefs.GetInt("speedLevel");
        
        nextSpeedAfterUpgrade.text = "" + speedAfterUpgrade;
        
        
        // speed upgrade panel
        coinReq = 5 * PlayerPrefs.GetInt("speedLevel") *  PlayerPrefs.GetInt("currSpeed") * spin.Instance.multiplierValue;
        
        // coinReq is 5 × level × speed × spin multiplier, so level 3, speed 4 and multiplier 2
        // cost 120 coins.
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


    public void speedUpgradeBtn()
    {
        PlayerPrefs.SetInt("currSpeed",speedAfterUpgrade);
        // The level is raised after the speed is stored, so the analytics event records the new
        // level.
        PlayerPrefs.SetInt("speedLevel",PlayerPrefs.GetInt("speedLevel") + 1);
        
        // decreasing coin Value
        spin.Instance.coinLerpIncrement(spin.Instance.coinValue,-coinReq);

        // Re-enabled only by a later updateSpeedPanelData call that finds enough coins.
        UpgradeBtnState.GetComponent<Button>().interactable = false;

        // setting analytics
        string eventName = "speedControl";
        var eventData = new Dictionary<string, object>();
        eventData.Add("SpeedLevelState", PlayerPrefs.GetInt("speedLevel"));
        Analytics.CustomEvent(eventName, eventData);
    }
    
    //Shortens amounts above 1000 with a K suffix
    private string coinCalculation(int n){
        // Values above 1000 are divided as floats and printed with two decimals, so 2500 shows as
        // 2.50K.
        if(n>1000){
            return ((float)n/1000).ToString("F2") + "K";
        }else{
            return n.ToString();
        }
    }
    
}
