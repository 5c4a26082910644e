// Stand-in for the ad plug-ins (namespaces cdi.ad and garlavio.ad): AdsMaster banner, interstitial and
// rewarded-video calls, recorded in memory with no ad network. Written from the calls in src/.
using System;

namespace cdi.ad
{
    /// <summary>Ads shown in memory: the banner state and counts of shown ads; a reward is always ready.</summary>
    public static class AdsMaster
    {
        public static bool BannerShown { get; private set; }
        public static int Interstitials { get; private set; }
        public static int RewardsShown { get; private set; }
        /// <summary>Whether the viewer watches rewarded videos to the end (true until a test skips them).</summary>
        public static bool RewardWatched { get; set; } = true;

        static AdsMaster()
        {
            UnityEngine.Engine.ResetHooks += Reset;
        }

        public static void Reset()
        {
            BannerShown = false;
            Interstitials = 0;
            RewardsShown = 0;
            RewardWatched = true;
        }

        public static void ShowBanner()
        {
            BannerShown = true;
        }

        public static void HideBanner()
        {
            BannerShown = false;
        }

        public static void ShowInterstitial()
        {
            Interstitials++;
        }

        public static bool HasReward()
        {
            return true;
        }

        /// <summary>Counts a rewarded video and answers callback(RewardWatched) at once.</summary>
        public static void ShowReward(Action<bool> callback)
        {
            RewardsShown++;
            if (callback != null)
            {
                callback(RewardWatched);
            }
        }
    }
}

namespace garlavio.ad
{
    /// <summary>The same ads under the other plug-in's name; forwards to cdi.ad.AdsMaster (one shared state).</summary>
    public static class AdsMaster
    {
        public static bool BannerShown
        {
            get { return cdi.ad.AdsMaster.BannerShown; }
        }

        public static int Interstitials
        {
            get { return cdi.ad.AdsMaster.Interstitials; }
        }

        public static int RewardsShown
        {
            get { return cdi.ad.AdsMaster.RewardsShown; }
        }

        public static void Reset()
        {
            cdi.ad.AdsMaster.Reset();
        }

        public static void ShowBanner()
        {
            cdi.ad.AdsMaster.ShowBanner();
        }

        public static void HideBanner()
        {
            cdi.ad.AdsMaster.HideBanner();
        }

        public static void ShowInterstitial()
        {
            cdi.ad.AdsMaster.ShowInterstitial();
        }

        public static bool HasReward()
        {
            return cdi.ad.AdsMaster.HasReward();
        }

        public static void ShowReward(Action<bool> callback)
        {
            cdi.ad.AdsMaster.ShowReward(callback);
        }
    }
}
