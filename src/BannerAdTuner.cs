/*
 * Shows or hides the banner ad once at scene start, according to the showBannerAd flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BannerAdTuner : MonoBehaviour
{
    public bool showBannerAd;

    void Start()
    {
        if (showBannerAd)
            SingletonComponent<AdmobManager>.Instance.ShowBannerAd();
        else
            SingletonComponent<AdmobManager>.Instance.HideBannerAd();
    }

}
