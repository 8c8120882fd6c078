/*
 * Drives the grease upgrade panel. Start seeds greaseLevel and currGrease at 1.
 * updateGreasePanelData derives the next grease value and its coin price from PlayerPrefs and the
 * spin multiplier, and greaseUpgradeBtn commits both and charges the player. The button handler
 * reuses the values cached by the refresh, so the panel must be refreshed before each upgrade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using TMPro;
using UnityEngine.UI;

public class greaseController : MonoBehaviour
{
    public static greaseController Instance { get; private set; }

    public TextMeshProUGUI greaseLevel;
    public TextMeshProUGUI currentGrease;
    public TextMeshProUGUI nextGreaseAfterUpgrade;
    public TextMeshProUGUI coinRequired;
    
    public GameObject UpgradeBtnState;
    public GameObject upgradeAvailableArrow;

    private int greaseAfterUpgrade;
    public int coinReq;
    
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;

        if (!PlayerPrefs.HasKey("greaseLevel"))
        {
            PlayerPrefs.SetInt("greaseLevel",1);
        }
        if (!PlayerPrefs.HasKey("currGrease"))
        {
            PlayerPrefs.SetInt("currGrease",1);
        }

    }

    void Update()
    {
        
    }
    
    
    
    public void updateGreasePanelData()
    {
        greaseLevel.text = "[" + PlayerPrefs.GetInt("greaseLevel") + "]";
        currentGrease.text = "" + PlayerPrefs.GetInt("currGrease");
        
        // Each upgrade adds the current level to the grease value: starting from level 1 and
        // grease 1, grease goes to 2, then 2+2=4, then 4+3=7.
        greaseAfterUpgrade = PlayerPrefs.GetInt("currGrease") + PlayerPrefs.GetInt("greaseLevel");
        
        nextGreaseAfterUpgrade.text = "" + greaseAfterUpgrade;
        
        
        // grease upgrade panel
        coinReq = 4 * PlayerPrefs.GetInt("greaseLevel") *  PlayerPrefs.GetInt("currGrease") * spin.Instance.multiplierValue;
        
        // coinReq is 4 × level × current grease × spin multiplier, so level 2, grease 2 and
        // multiplier 3 give 48 coins.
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


    public void greaseUpgradeBtn()
    {
        PlayerPrefs.SetInt("currGrease",greaseAfterUpgrade);
        PlayerPrefs.SetInt("greaseLevel",PlayerPrefs.GetInt("greaseLevel") + 1);
        
        // decreasing coin Value
        spin.Instance.coinLerpIncrement(spin.Instance.coinValue,-coinReq);

        // The button stays disabled until updateGreasePanelData runs again and finds enough coins.
        UpgradeBtnState.GetComponent<Button>().interactable = false;

        // setting analytics
        string eventName = "GreaseControl";
        var eventData = new Dictionary<string, object>();
        eventData.Add("GreaseLevelState", PlayerPrefs.GetInt("greaseLevel"));
        Analytics.CustomEvent(eventName, eventData);
    }
    
    //Shortens amounts above 1000 with a K suffix
    private string coinCalculation(int n){
        // Only values strictly above 1000 are shortened: 1000 prints as 1000, while 1500 prints as
        // 1.50K.
        if(n>1000){
            return ((float)n/1000).ToString("F2") + "K";
        }else{
            return n.ToString();
        }
    }
    
    
}
