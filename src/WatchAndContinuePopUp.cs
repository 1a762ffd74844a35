using System;
using UnityEngine;

/// <summary>
/// Offers a rewarded video for one more go. Either button closes it and calls back with whether
/// the reward was earned.
/// </summary>
public class WatchAndContinuePopUp : MonoBehaviour
{
    public Action<bool> continueCallback;

    public void Watch()
    {
        SingletonComponent<AdmobManager>.Instance.ShowRewardedVideo(Close);
    }

    public void Decline()
    {
        Close(false);
    }

    void Close(bool result)
    {
        Destroy(gameObject);
        continueCallback(result);
    }
}
