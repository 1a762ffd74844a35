// Stand-in for the Google Mobile Ads SDK: every ad is always ready, showing one writes a log line,
// and a rewarded video ends at once with its reward earned. No ad network is reached.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("Ads: started for " + appId);
    }

    public class BannerView
    {
        string adUnitId;
        AdPosition position;

        public BannerView(string adUnitId, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void Show() => Debug.Log("Ads: banner " + adUnitId + " shown at " + position);
        public void Hide() => Debug.Log("Ads: banner " + adUnitId + " hidden");
    }

    public class InterstitialAd
    {
        string adUnitId;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void Show() => Debug.Log("Ads: interstitial " + adUnitId + " shown");
    }

    public class RewardedAd
    {
        string adUnitId;
        public RewardedAd(string adUnitId) { this.adUnitId = adUnitId; }
        public bool IsLoaded() => true;

        public void Show(Action<bool> onClosed)
        {
            Debug.Log("Ads: rewarded video " + adUnitId + " shown");
            onClosed(true);
        }
    }
}
