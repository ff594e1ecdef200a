// Stand-in for the ad mediation service and its helper: no ad network. A shown ad prints a line;
// a rewarded video counts as watched at once and raises the reward event; removing ads is kept
// in PlayerPrefs.
using System;
using UnityEngine;

public class ConsoliAds
{
    /// <summary>The address of the more-games page, a setting of the ad service.</summary>
    public const string MoreGamesAddress = "https://example.com/more-games";

    static ConsoliAds instance;

    public static ConsoliAds Instance
    {
        get
        {
            if (instance == null) instance = new ConsoliAds();
            return instance;
        }
    }

    /// <summary>Raised when a rewarded video has been watched to the end.</summary>
    public static event Action onRewardedVideoAdShownEvent;

    /// <summary>With no ad network there is nothing to load.</summary>
    public void LoadRewarded(int placement)
    {
    }

    public string MoreFunURL()
    {
        return MoreGamesAddress;
    }

    internal static void RaiseRewardedVideoAdShown()
    {
        Action handlers = onRewardedVideoAdShownEvent;
        if (handlers != null) handlers();
    }
}

public static class ConsoliGSSUtills
{
    const string AdsRemovedKey = "ADS_REMOVED";

    public static bool areAdsRemoved()
    {
        return PlayerPrefs.GetInt(AdsRemovedKey, 0) == 1;
    }

    public static void removeAds()
    {
        PlayerPrefs.SetInt(AdsRemovedKey, 1);
        PlayerPrefs.Save();
        Debug.Log("Ads removed");
    }

    public static void showAd(int placement)
    {
        if (!areAdsRemoved()) Debug.Log("Ad shown (" + placement + ")");
    }

    /// <summary>Rewarded videos are asked for by the player, so they show even with ads removed.</summary>
    public static void showRewardedVideo()
    {
        Debug.Log("Rewarded video watched");
        ConsoliAds.RaiseRewardedVideoAdShown();
    }

    public static void openRateApp()
    {
        Debug.Log("Open rate page");
    }

    public static void showExitAd()
    {
        Debug.Log(areAdsRemoved() ? "Exit dialog shown" : "Exit ad shown");
    }
}
