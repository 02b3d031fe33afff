// Stand-in for the Chartboost SDK's rewarded videos: the ad service is not rebuilt; caching succeeds at once and a
// shown video completes at once (didCompleteRewardedVideo, then didCloseRewardedVideo and didDismissRewardedVideo).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        Internal,
        InternetUnavailable,
        NoAdFound
    }

    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        private static bool autoCache;

        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        public static void setShouldPauseClickForConfirmation(bool shouldPause)
        {
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return cached.Contains(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            cached.Add(location);
            didCacheRewardedVideo?.Invoke(location);
        }

        /// <summary>
        /// The video is watched to its end at once. The reward amount is set on the ad service, which is not rebuilt:
        /// it is given as 0 (the game asks its own server for the reward).
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("Chartboost: rewarded video at " + location + " watched");
            cached.Remove(location);
            didCompleteRewardedVideo?.Invoke(location, 0);
            didCloseRewardedVideo?.Invoke(location);
            didDismissRewardedVideo?.Invoke(location);
            if (autoCache)
            {
                cacheRewardedVideo(location);
            }
        }
    }
}
