// Stands in for the Chartboost ads SDK (namespace ChartboostSDK), with the members that src/AD.cs,
// src/ADManager.cs and src/GameControl.cs call. No ad network is reached: a cached ad is ready on the
// next frame (didCacheRewardedVideo for a video), has* answers, showing a ready interstitial fires
// didCloseInterstitial on the next frame, and showing a ready rewarded video fires
// didCompleteRewardedVideo then didCloseRewardedVideo. The events are kept per run of the app and
// fire on the engine's main loop. Each cache or show writes one device log line.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace ChartboostSDK
{
    /// <summary>Where in the app an ad is shown.</summary>
    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        /// <summary>The reward that a completed video reports.</summary>
        const int VideoReward = 1;

        sealed class State
        {
            public readonly HashSet<CBLocation> videos = new HashSet<CBLocation>();
            public readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
            public Action<CBLocation, int> completeVideo;
            public Action<CBLocation> closeVideo, cacheVideo, closeInterstitial;
        }

        static readonly PerRun<State> current = new PerRun<State>();
        static State S => current.Value;

        public static Action<CBLocation, int> didCompleteRewardedVideo { get => S.completeVideo; set => S.completeVideo = value; }
        public static Action<CBLocation> didCloseRewardedVideo { get => S.closeVideo; set => S.closeVideo = value; }
        public static Action<CBLocation> didCacheRewardedVideo { get => S.cacheVideo; set => S.cacheVideo = value; }
        public static Action<CBLocation> didCloseInterstitial { get => S.closeInterstitial; set => S.closeInterstitial = value; }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Device.Log("chartboost: cache rewarded video at " + location);
            var s = S;
            ServiceLoop.Later(() =>
            {
                s.videos.Add(location);
                s.cacheVideo?.Invoke(location);
            });
        }

        public static bool hasRewardedVideo(CBLocation location) => S.videos.Contains(location);

        public static void showRewardedVideo(CBLocation location)
        {
            var s = S;
            if (!s.videos.Remove(location))
            {
                Device.Log("chartboost: show rewarded video at " + location + ": none cached");
                return;
            }
            Device.Log("chartboost: show rewarded video at " + location);
            ServiceLoop.Later(() => s.completeVideo?.Invoke(location, VideoReward));
            ServiceLoop.Later(() => s.closeVideo?.Invoke(location));
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Device.Log("chartboost: cache interstitial at " + location);
            var s = S;
            ServiceLoop.Later(() => s.interstitials.Add(location));
        }

        public static bool hasInterstitial(CBLocation location) => S.interstitials.Contains(location);

        public static void showInterstitial(CBLocation location)
        {
            var s = S;
            if (!s.interstitials.Remove(location))
            {
                Device.Log("chartboost: show interstitial at " + location + ": none cached");
                return;
            }
            Device.Log("chartboost: show interstitial at " + location);
            ServiceLoop.Later(() => s.closeInterstitial?.Invoke(location));
        }
    }
}
