namespace ZendaRa
{
    using System;
    using Plugins;
    using UnityEngine;

    /// <summary>
    /// The game's door to the ad, billing and leaderboard services.
    /// </summary>
    public class PluginManager : MonoBehaviour
    {
        private const string DontShowAdsKey = "dont_show_ads";

        public static PluginManager Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The channel with a reward video ready, or NONE.
        /// </summary>
        public RewardVideoChannel AvailableRewardVideoChannel()
        {
            return AdsService.RewardVideoReady ? RewardVideoChannel.UNITY : RewardVideoChannel.NONE;
        }

        /// <summary>
        /// Shows a reward video on the channel; onReward runs when it was watched to the end.
        /// </summary>
        public void ShowRewardAds(Action onReward, RewardVideoChannel channel)
        {
            if (channel == RewardVideoChannel.NONE)
            {
                return;
            }
            AdsService.ShowRewardVideo(done =>
            {
                if (done)
                {
                    onReward();
                }
            });
        }

        /// <summary>
        /// Shows an interstitial ad, unless ads were removed.
        /// </summary>
        public void RequestInterstitial(AdsPosition position)
        {
            if (PlayerPrefs.HasKey(DontShowAdsKey))
            {
                return;
            }
            AdsService.ShowInterstitial();
        }

        /// <summary>
        /// Removes ads for good (kept in PlayerPrefs).
        /// </summary>
        public void SetDontShowAds()
        {
            PlayerPrefs.SetInt(DontShowAdsKey, 1);
        }

        /// <summary>
        /// Buys the product by its store key; every answer is posted as IAP_EVENT.
        /// </summary>
        public void Purchase(IapProduct product)
        {
            BillingService.Purchase(product.iapKey, paid =>
            {
                IapEventArgs args = new IapEventArgs();
                args.Success = paid;
                args.IapProduct = product;
                Singleton<XJEventManager>.Instance.PostNotification(XJEventType.IAP_EVENT, this, args);
            });
        }

        public void ShowLeaderBoard()
        {
            LeaderboardService.Show();
        }

        public void SubmitScore(int score)
        {
            LeaderboardService.Submit(score);
        }
    }
}
