// Stands in for the Chartboost SDK: no ad is ever cached or ready, so nothing is shown and no reward is given.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void Create() { }

        public static void cacheInterstitial(CBLocation location) { }

        public static void cacheRewardedVideo(CBLocation location) { }

        public static bool hasInterstitial(CBLocation location) { return false; }

        public static bool hasRewardedVideo(CBLocation location) { return false; }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost: no interstitial to show");
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("Chartboost: no rewarded video to show");
        }
    }
}
