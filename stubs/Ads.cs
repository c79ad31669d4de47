// Stand-ins for the game's ad services (not rebuilt): a rewarded ad "plays" at once and rewards, unless a test makes it fail.
using System;
using UnityEngine;

/// <summary>One instance lives across scenes; a later copy destroys itself.</summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager ins;

    /// <summary>Only tests turn this on: then no rewarded ad is available.</summary>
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
            if (onFailed != null) onFailed();
            return;
        }
        EngineHost.Print("ad: rewarded ad played");
        if (onRewarded != null) onRewarded();
    }

    public void RemoveAdsSuccess()
    {
        EngineHost.Print("ad: ads removed");
    }
}

/// <summary>The game's own ads popup.</summary>
public class AdsModule : MonoBehaviour
{
    public void loadAds()
    {
        EngineHost.Print("ad: own ads loaded");
    }
}
