/*
 * Drives five slide-in UI panels through their Animator bools animUpward and animDownward, with an
 * open and a close trigger for each panel. Every trigger first calls initialize, which clears both
 * bools on all panels and hides all five button images, so each call starts from the same neutral
 * state. A Downward trigger opens its panel, sets animUpward on the other four, shows that panel's
 * button image, disables swiping on spin and refreshes the panel's contents. An Upward trigger
 * sets animUpward on its own panel and re-enables swiping. All ten references need an Animator or
 * Image component; if one is missing, GetComponent returns null and the call throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickanimation : MonoBehaviour
{
    /// <summary>
    /// Each panel's Animator must define animUpward and animDownward bool parameters.
    /// </summary>
    public GameObject fidgetPanel;
    public GameObject fidgetSpeedPanel;
    public GameObject greasePanel;
    public GameObject timerPanel;
    public GameObject settingsPanel;

    /// <summary>
    /// A button image is visible only while its panel is open; initialize hides them all on every
    /// trigger.
    /// </summary>
    [Space]
    public GameObject fidgetButton;
    public GameObject fidgetSpeedButton;
    public GameObject greaseButton;
    public GameObject timerButton;
    public GameObject settingsButton;


    void Start()
    {
        initialize();
    }

    void Update()
    {

    }

    /// <summary>
    /// Resets every panel and button so the next trigger sets only the flags it needs. Called from
    /// Start and at the head of each trigger.
    /// </summary>
    private void initialize(){
        fidgetPanel.GetComponent<Animator>().SetBool("animUpward", false);
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animUpward", false);
        greasePanel.GetComponent<Animator>().SetBool("animUpward", false);
        timerPanel.GetComponent<Animator>().SetBool("animUpward", false);
        settingsPanel.GetComponent<Animator>().SetBool("animUpward", false);

        fidgetPanel.GetComponent<Animator>().SetBool("animDownward", false);
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animDownward", false);
        greasePanel.GetComponent<Animator>().SetBool("animDownward", false);
        timerPanel.GetComponent<Animator>().SetBool("animDownward", false);
        settingsPanel.GetComponent<Animator>().SetBool("animDownward", false);

        fidgetButton.GetComponent<Image>().enabled = false;
        fidgetSpeedButton.GetComponent<Image>().enabled = false;
        greaseButton.GetComponent<Image>().enabled = false;
        timerButton.GetComponent<Image>().enabled = false;
        settingsButton.GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// Closes the fidget panel. After the reset the other panels have no flag set, and only this
    /// panel is marked upward.
    /// </summary>
    public void UpwardFidgetTrigger(){
        initialize();

        spin.Instance.isSwipeDisabled = false;
        fidgetPanel.GetComponent<Animator>().SetBool("animDownward", false);
        fidgetPanel.GetComponent<Animator>().SetBool("animUpward",true);
    }

    /// <summary>
    /// Opens the fidget panel. Its own animUpward is cleared before animDownward is set, leaving
    /// exactly one of its two bools true.
    /// </summary>
    public void DownwardFidgetTrigger(){
        initialize();

        spin.Instance.isSwipeDisabled = true;
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animUpward", true);
        greasePanel.GetComponent<Animator>().SetBool("animUpward", true);
        timerPanel.GetComponent<Animator>().SetBool("animUpward", true);
        settingsPanel.GetComponent<Animator>().SetBool("animUpward", true);

        fidgetButton.GetComponent<Image>().enabled = true;

        fidgetPanel.GetComponent<Animator>().SetBool("animUpward",false);
        fidgetPanel.GetComponent<Animator>().SetBool("animDownward", true);

    }

    public void UpwardFidgetSpeedTrigger(){
        initialize();

        spin.Instance.isSwipeDisabled = false;
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animDownward", false);
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animUpward", true);
    }

    /// <summary>
    /// Same pattern as DownwardFidgetTrigger; afterwards the speed panel's contents are refreshed
    /// through speederController, whose Instance must already be set.
    /// </summary>
    public void DownwardFidgetSpeedTrigger(){
        initialize();

        spin.Instance.isSwipeDisabled = true;
        fidgetPanel.GetComponent<Animator>().SetBool("animUpward", true);
        greasePanel.GetComponent<Animator>().SetBool("animUpward", true);
        timerPanel.GetComponent<Animator>().SetBool("animUpward", true);
        settingsPanel.GetComponent<Animator>().SetBool("animUpward", true);

        fidgetSpeedButton.GetComponent<Image>().enabled = true;

        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animUpward", false);
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animDownward", true);

        speederController.Instance.updateSpeedPanelData();
    }

    public void UpwardGreaseTrigger(){
        initialize();

        spin.Instance.isSwipeDisabled = false;
        greasePanel.GetComponent<Animator>().SetBool("animDownward", false);
        greasePanel.GetComponent<Animator>().SetBool("animUpward", true);
    }

    public void DownwardGreaseTrigger()
    {
        initialize();

        spin.Instance.isSwipeDisabled = true;
        fidgetPanel.GetComponent<Animator>().SetBool("animUpward", true);
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animUpward", true);
        timerPanel.GetComponent<Animator>().SetBool("animUpward", true);
        settingsPanel.GetComponent<Animator>().SetBool("animUpward", true);

        greaseButton.GetComponent<Image>().enabled = true;

        greasePanel.GetComponent<Animator>().SetBool("animUpward", false);
        greasePanel.GetComponent<Animator>().SetBool("animDownward", true);

        // The grease panel's contents refresh through greaseController once its animation flags
        // are set.
        greaseController.Instance.updateGreasePanelData();
    }

    public void UpwardTimerTrigger(){
        initialize();

        spin.Instance.isSwipeDisabled = false;
        timerPanel.GetComponent<Animator>().SetBool("animDownward", false);
        timerPanel.GetComponent<Animator>().SetBool("animUpward", true);
    }

    public void DownwardTimerTrigger()
    {
        initialize();

        spin.Instance.isSwipeDisabled = true;
        fidgetPanel.GetComponent<Animator>().SetBool("animUpward", true);
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animUpward", true);
        greasePanel.GetComponent<Animator>().SetBool("animUpward", true);
        settingsPanel.GetComponent<Animator>().SetBool("animUpward", true);

        timerButton.GetComponent<Image>().enabled = true;

        timerPanel.GetComponent<Animator>().SetBool("animUpward", false);
        timerPanel.GetComponent<Animator>().SetBool("animDownward", true);

        // Timer panel data comes from offlineEarnerController.
        offlineEarnerController.Instance.updateOfflineEarnerPanelData();
    }

    public void UpwardSettingsTrigger(){
        initialize();

        spin.Instance.isSwipeDisabled = false;
        settingsPanel.GetComponent<Animator>().SetBool("animDownward", false);
        settingsPanel.GetComponent<Animator>().SetBool("animUpward", true);
    }

    public void DownwardSettingsTrigger()
    {
        initialize();

        spin.Instance.isSwipeDisabled = true;
        fidgetPanel.GetComponent<Animator>().SetBool("animUpward", true);
        fidgetSpeedPanel.GetComponent<Animator>().SetBool("animUpward", true);
        timerPanel.GetComponent<Animator>().SetBool("animUpward", true);
        greasePanel.GetComponent<Animator>().SetBool("animUpward", true);

        settingsButton.GetComponent<Image>().enabled = true;

        settingsPanel.GetComponent<Animator>().SetBool("animUpward", false);
        settingsPanel.GetComponent<Animator>().SetBool("animDownward", true);

        // Settings panel refresh. As with the others, a null Instance here throws after the
        // animation flags have already been set.
        settingsManager.Instance.updateSettingPanel();
    }

}
