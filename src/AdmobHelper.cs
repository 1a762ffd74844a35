/*
 * Supplies fixed AdMob settings through IAdmobHelper: banner, interstitial and rewarded video are
 * all enabled, each ad unit ID is a constant string, and banners sit at the bottom.
 */
using GoogleMobileAds.Api;

public class AdmobHelper : IAdmobHelper
{
	public bool EnableBanner()
	{
		return true;
	}

	public bool EnableInterstitial()
	{
		return true;
	}

	public bool EnableRewardedVideo()
	{
		return true;
	}

	public string GetAdmobAppId()
	{
		return "YOUR_ADMOB_APP_ID";
	}

	public string GetAdmobBannerId()
	{
		return "YOUR_ADMOB_BANNER_ID";
	}

	public string GetAdmobInterstitialId()
	{
		return "YOUR_ADMOB_INTERSTITIAL_ID";
	}

	public string GetAdmobRewardedVideoId()
	{
		return "YOUR_ADMOB_REWARDED_VIDEO_ID";
	}

	public AdPosition GetBannerAtPosition()
	{
		return AdPosition.Bottom;
	}
}
