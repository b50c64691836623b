// Stand-in for the game's ad service wrapper AdMob (outside code, not rebuilt): a rewarded video is reported watched at once, unless a test set VideoUnavailable; interstitials are only counted.
using System;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public static AdMob Instance;

    public static event Action OnRewardedVideoShown;
    public static event Action OnRewardedVideoShown_RVC;
    public static event Action OnRewardedVideoNotShown;

    // Set only by a test: while true every rewarded video reports "not shown".
    public static bool VideoUnavailable;
    public static int RewardedVideosShown;
    public static int InterstitialsShown;

    public bool useRewardBasedVideo = true;
    public bool intBannerCanShow = true;

    // One service for the whole run, kept across scene loads.
    void Awake()
    {
        if (Instance != null && Instance != this) { Destroy(gameObject); return; }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowVideoBanner()
    {
        if (VideoUnavailable)
        {
            OnRewardedVideoNotShown?.Invoke();
            return;
        }
        RewardedVideosShown++;
        // The item handlers get the reward before the controller's handlers close dialogs and drop the selected item.
        OnRewardedVideoShown?.Invoke();
        OnRewardedVideoShown_RVC?.Invoke();
    }

    public void ShowInterstitial() => InterstitialsShown++;
    public void ShowInterstitialBanner() => InterstitialsShown++;
}
