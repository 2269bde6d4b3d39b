// Stands in for the ad service: a reward video is available on one channel and completes at once; interstitials are counted.
using System;

namespace Plugins
{
    public static class AdsService
    {
        public static bool RewardVideoReady = true;

        public static int InterstitialsShown;

        /// <summary>
        /// Plays the reward video, which is watched to the end at once: done(true).
        /// </summary>
        public static void ShowRewardVideo(Action<bool> done)
        {
            done(true);
        }

        public static void ShowInterstitial()
        {
            InterstitialsShown++;
        }
    }
}
