// Stand-in for the Google Mobile Ads SDK for Unity (GoogleMobileAds.Api): the rewarded ad. No
// network and nothing to watch: Show completes the ad at once and raises OnUserEarnedReward.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardedAd
    {
        private readonly string m_AdUnitId;

        public RewardedAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public event EventHandler<Reward> OnUserEarnedReward;

        public void Show()
        {
            Console.WriteLine("[admob] rewarded ad " + m_AdUnitId + " shown to the end");
            if (OnUserEarnedReward != null)
            {
                OnUserEarnedReward(this, new Reward { Type = "Reward", Amount = 1 });
            }
        }
    }
}
