using GoogleMobileAds.Api;

/// <summary>
/// Which ad formats AdmobManager shows, their ids, and where the banner sits.
/// </summary>
public interface IAdmobHelper
{
    bool EnableBanner();
    bool EnableInterstitial();
    bool EnableRewardedVideo();
    string GetAdmobAppId();
    string GetAdmobBannerId();
    string GetAdmobInterstitialId();
    string GetAdmobRewardedVideoId();
    AdPosition GetBannerAtPosition();
}
