// Stand-in for the ad network SDK (AdMob): no ads are shown; it keeps which banner is up and prints changes.
using System;
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
    // Banner 0 is the portrait one, banner 1 the landscape one.
    public bool[] isBannerShown = new bool[2];

    // Only tests set this; a rewarded video answers it.
    public static bool rewardNextVideo;

    // The SDK has nothing to set up here.
    public void InitAdMob()
    {
    }

    public void ShowBanner(int _index)
    {
        SetBanner(_index, true);
    }

    public void HideBanner(int _index)
    {
        SetBanner(_index, false);
    }

    void SetBanner(int _index, bool _show)
    {
        if (isBannerShown[_index] == _show)
            return;

        isBannerShown[_index] = _show;
        Debug.Log("Banner " + _index + (_show ? " shown" : " hidden"));
    }

    public void ShowRewardedVideo(Action<bool> _onFinished)
    {
        Debug.Log(rewardNextVideo ? "Rewarded video: rewarded" : "Rewarded video: not rewarded");
        _onFinished(rewardNextVideo);
    }
}
