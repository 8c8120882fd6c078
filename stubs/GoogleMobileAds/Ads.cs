// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): loading always succeeds, an ad stays
// loaded until it is shown, showing prints which ad the player sees, and a rewarded ad, once
// watched, raises OnAdRewarded. An interstitial is used once: after it is shown it loads no more.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs { }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { }
        public void Show() => Console.WriteLine("banner ad shown");
        public void Hide() => Console.WriteLine("banner ad hidden");
    }

    public class InterstitialAd
    {
        bool loaded, shown;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = !shown;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            shown = true;
            Console.WriteLine("interstitial ad shown");
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("rewarded ad shown");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
