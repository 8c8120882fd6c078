/*
 * Keeps one ad controller that survives scene loads and loads a banner, an interstitial and a
 * rewarded video at Start with a shared request. The show methods display an ad only if it has
 * loaded, then always schedule a fresh load after a delay. Any reload still waiting is stopped
 * first, so repeated calls keep a single pending request. The rewarded callback only raises the
 * giveCoin flag; Update later credits rewardToBeGiven through spin.Instance.coinLerpIncrement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GoogleMobileAds.Api;

public class adManager : MonoBehaviour {

    public static adManager Instance { get; set; }

    public string appID;
    public string bannerId;
    public string intersistialId;
    public string rewardedVideoId;

    /// <summary>
    /// Only reset here, to 0 whenever an interstitial is actually shown.
    /// </summary>
    [HideInInspector]
    public int adAfterGameCount=0;

    private int rewardToBeGiven;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    private AdRequest ADrequest;
    private bool isBannerAdLoaded = false;
    private int retryCountBanner = 0;
    private Coroutine intersistialRequestRoutine;
    private Coroutine rewardedRequestRoutine;

    /// <summary>
    /// String flag written by the reward callback and read by Update, so the coin credit runs in
    /// the frame loop rather than inside the ad callback.
    /// </summary>
    private string giveCoin = "No";

	// Use this for initialization
	void Start () {
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            MobileAds.Initialize(appID);

            interstitial = new InterstitialAd(intersistialId);
            rewardBasedVideo = RewardBasedVideoAd.Instance;

            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            ADrequest = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(ADrequest, rewardedVideoId);
            interstitial.LoadAd(ADrequest);
            RequestBanner();
        }
	}

    /// <summary>
    /// The banner is loaded but stays hidden until ShowBanner. ShowBanner and HideBanner need Start
    /// to have run first, because bannerView is created here.
    /// </summary>
    private void RequestBanner()
    {
        bannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.LoadAd(ADrequest);

        bannerView.Hide();
    }

   

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void HideBanner(){
        bannerView.Hide();
    }

    /// <summary>
    /// When no interstitial is loaded nothing is shown, yet a reload is still queued 8 seconds
    /// later.
    /// </summary>
    public void ShowIntersistial()
    {
        if (intersistialRequestRoutine != null)
        {
            StopCoroutine(intersistialRequestRoutine);
        }
        if (interstitial.IsLoaded()){
            interstitial.Show();
            adAfterGameCount = 0;
            StartCoroutine(IntersistialAnalytics());
        }
        intersistialRequestRoutine = StartCoroutine(requestIntersistial());
    }

    private IEnumerator requestIntersistial(){
        yield return new WaitForSeconds(8.0f);
        UnityEngine.Analytics.Analytics.CustomEvent("SentRequest_IntersistialAd");
        // An interstitial is used once, so each reload loads a new one.
        interstitial = new InterstitialAd(intersistialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private IEnumerator IntersistialAnalytics(){
        yield return new WaitForSeconds(2.0f);
        UnityEngine.Analytics.Analytics.CustomEvent("Shown_IntersistialAd");
    }

    /// <summary>
    /// The amount is stored before the ad shows; if this is called again before the reward arrives,
    /// the later amount is credited.
    /// </summary>
    public void ShowRewarded(int rewardAmount)
    {
        rewardToBeGiven = rewardAmount;
        if (rewardedRequestRoutine != null)
        {
            StopCoroutine(rewardedRequestRoutine);
        }
        if (rewardBasedVideo.IsLoaded()){
            rewardBasedVideo.Show();
            StartCoroutine(RewardedAnalytics());
        }

        rewardedRequestRoutine = StartCoroutine(requestRewarded());
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        giveCoin = "Yes";
    }

    private IEnumerator requestRewarded(){
        yield return new WaitForSeconds(4.0f);
        UnityEngine.Analytics.Analytics.CustomEvent("SentRequest_RewardedAd");
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoId);
    }

    private IEnumerator RewardedAnalytics(){
        yield return new WaitForSeconds(2.0f);

        UnityEngine.Analytics.Analytics.CustomEvent("Shown_RewardedAd");
    }

    /// <summary>
    /// Lets callers check for a loaded rewarded video before offering a reward.
    /// </summary>
    public bool isAdLoadedForShow(){
        return  rewardBasedVideo.IsLoaded();
    }

    void Update(){
        if (giveCoin.Equals("Yes"))
        {
            spin.Instance.coinLerpIncrement(spin.Instance.coinValue, rewardToBeGiven);
            giveCoin = "No";
        }
    }

}
