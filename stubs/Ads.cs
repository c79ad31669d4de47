// Stand-ins for the game's ad services (not rebuilt): a rewarded ad "plays" at once and rewards, unless a test makes it fail.
using System;
using UnityEngine;

// One instance lives across scenes; a later copy destroys itself.
public class AdsManager : MonoBehaviour
{
    public static AdsManager ins;

    // Only tests turn this on: then no rewarded ad is available.
    public bool failRewardedAds;

    void Awake()
    {
        if (ins != null && ins != this)
        {
            Destroy(gameObject);
            return;
        }
        ins = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowRewardedAd(Action onRewarded, Action onFailed)
    {
        if (failRewardedAds)
        {
            EngineHost.Print("ad: no rewarded ad");
            onFailed?.Invoke();
            return;
        }
        EngineHost.Print("ad: rewarded ad played");
        onRewarded?.Invoke();
    }

    public void RemoveAdsSuccess()
    {
        EngineHost.Print("ad: ads removed");
    }
}

public class AdsModule : MonoBehaviour
{
    public void loadAds()
    {
        EngineHost.Print("ad: own ads loaded");
    }
}
