/*
 * Shows a rewarded ad and calls the given action once the ad reports that the user earned the
 * reward.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Plays ads.
/// </summary>
public class GoogleAdmobHelper : MonoBehaviour
{
    private string rewardedAdUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    void Awake()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public void F_ShowRewardedAd(Action onRewarded)
    {
        RewardedAd rewardedAd = new RewardedAd(rewardedAdUnitId);
        rewardedAd.OnUserEarnedReward += (sender, reward) => { onRewarded(); };
        rewardedAd.Show();
    }
}
