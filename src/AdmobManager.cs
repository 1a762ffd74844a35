using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Shows the ads that its IAdmobHelper enables, with the ids and banner position that it gives.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    IAdmobHelper admobHelper;
    BannerView bannerView;
    InterstitialAd interstitialAd;
    RewardedAd rewardedAd;

    void Awake()
    {
        admobHelper = new AdmobHelper();
        MobileAds.Initialize(admobHelper.GetAdmobAppId());
        if (admobHelper.EnableBanner())
            bannerView = new BannerView(admobHelper.GetAdmobBannerId(), admobHelper.GetBannerAtPosition());
        if (admobHelper.EnableInterstitial())
            interstitialAd = new InterstitialAd(admobHelper.GetAdmobInterstitialId());
        if (admobHelper.EnableRewardedVideo())
            rewardedAd = new RewardedAd(admobHelper.GetAdmobRewardedVideoId());
    }

    public void ShowBannerAd()
    {
        if (bannerView != null) bannerView.Show();
    }

    public void HideBannerAd()
    {
        if (bannerView != null) bannerView.Hide();
    }

    public void ShowInterstitialAd()
    {
        if (interstitialAd != null) interstitialAd.Show();
    }

    public bool IsRewardedVideoAvailable()
    {
        return rewardedAd != null && rewardedAd.IsLoaded();
    }

    /// <summary>
    /// Calls back with whether the reward was earned; false when no video is available.
    /// </summary>
    public void ShowRewardedVideo(Action<bool> callback)
    {
        if (IsRewardedVideoAvailable())
            rewardedAd.Show(callback);
        else
            callback(false);
    }
}
