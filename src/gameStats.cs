/*
 * Seeds the lifetime stat keys in PlayerPrefs and checks a remote JSON document for a newer app
 * release. Start publishes the static Instance, fills missing counters with zero, records the
 * running version and starts checkForUpdate. That coroutine stores the three remote fields and
 * hands off to showUpdatePanel. Either button handler hides the panel and stops it from
 * reappearing for the rest of the session.
 */
using System;
using System.Collections;
using UnityEngine;
using EasyMobile;
using LitJson;
using UnityEngine.Networking;
using TMPro;
using System.Text.RegularExpressions;

public class gameStats : MonoBehaviour
{
    public static gameStats Instance { get; set; }
    
    [HideInInspector] 
    public bool updateAvailable;
    [HideInInspector] 
    public string updateAppVersion;
    [HideInInspector] 
    public string updateText;
    [HideInInspector] 
    public bool canShowUpdatePanel = true;
    
    

    public GameObject updateAvailablePanel;
    
    
    public int adInterval = 4;

    public float speedFactorMultiplier = 0.55f;

    private string currentVersion;
    
    public TextMeshProUGUI updateTxt;
    public TextMeshProUGUI updateAppVer;

    // Where the update information lives: JSON with updateAvailable, updateAppVersion and updateText.
    public string updateInfoUrl;
    
    
    void Start()
    {
        Instance = this;
        
        // Keys are written only when absent, so existing progress is not reset on launch.
        if(!PlayerPrefs.HasKey("totalCoins")){
            PlayerPrefs.SetInt("totalCoins",0);
        }
        if(!PlayerPrefs.HasKey("totalSpins")){
            PlayerPrefs.SetInt("totalSpins",0);
        }
        if(!PlayerPrefs.HasKey("maxSpeed")){
            PlayerPrefs.SetInt("maxSpeed",0);
        }


        currentVersion = Application.version;
        Debug.Log(Application.version);
        
        StartCoroutine(checkForUpdate());
    }

    IEnumerator checkForUpdate()
    {
        UnityWebRequest www = UnityWebRequest.Get(updateInfoUrl);
        yield return www.SendWebRequest();

        // On an error the panel stays hidden.
        if (string.IsNullOrEmpty(www.error))
        {
            JsonData updateInfo = JsonMapper.ToObject(www.downloadHandler.text);
            // The response must hold a JSON bool and two JSON strings under these keys for the
            // explicit casts to succeed.
            updateAvailable = (bool) updateInfo["updateAvailable"];
            updateAppVersion = (string) updateInfo["updateAppVersion"];
            updateText = (string) updateInfo["updateText"];
            showUpdatePanel();
        }
    }
    
    
    
    public void showUpdatePanel()
    {
        // All three checks must pass: the remote flag is set, the advertised version differs from
        // Application.version, and no button has dismissed the panel. The version check is a plain
        // string comparison, so any difference counts, older or newer.
        if (updateAvailable)
        {
            if (!updateAppVersion.Equals(currentVersion))
            {
                if (canShowUpdatePanel)
                {
                    // Regex.Unescape turns escape sequences in the remote text, such as \n, into
                    // real characters.
                    updateTxt.text = Regex.Unescape(updateText);
                    updateAppVer.text = "Version " + updateAppVersion;
                    updateAvailablePanel.SetActive(true); 
                }
            }
        }
    }

    public void updateBtn()
    {
        updateAvailablePanel.SetActive(false);
        canShowUpdatePanel = false;
        Application.OpenURL("market://details?id=com.dorbevia.fidgetspinner");
    }
    
    public void laterBtn()
    {
        canShowUpdatePanel = false;
        updateAvailablePanel.SetActive(false);
    }
    
    
    

}
