// Stands in for the older third-party Unity ads plugin of namespace "admob", with the members that
// src/AD.cs calls. No ad network is reached: loadInterstitial loads on the next frame and tells
// interstitialEventHandler AdmobEvent.onAdLoaded; showInterstitial of a loaded ad tells onAdClosed on
// the next frame; banners are only remembered by name. Handlers run on the engine's main loop. Each
// call writes one device log line.
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace admob
{
    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdClosed = "onAdClosed";
    }

    public class AdSize
    {
        public AdSize(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public override string ToString() => Width + "x" + Height;
    }

    public enum AdPosition
    {
        ABSOLUTE, TOP_LEFT, TOP_CENTER, TOP_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT,
        BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT
    }

    public class Admob
    {
        public delegate void AdmobEventHandler(string eventName, string msg);

        static readonly PerRun<Admob> current = new PerRun<Admob>();
        readonly HashSet<string> banners = new HashSet<string>();
        string interstitialId = "";
        bool interstitialLoaded;

        /// <summary>Told of the interstitial's events (AdmobEvent names).</summary>
        public AdmobEventHandler interstitialEventHandler;

        /// <summary>The plugin's one instance (one per run of the app).</summary>
        public static Admob Instance() => current.Value;

        public void initAdmob(string bannerId, string interstitialId)
        {
            this.interstitialId = interstitialId ?? "";
            Device.Log("admob: init banner " + bannerId + ", interstitial " + interstitialId);
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
        {
            banners.Add(instanceName ?? "");
            Device.Log("admob: banner " + instanceName + " " + size + " at " + position + " margin " + marginY);
        }

        public void removeBanner(string instanceName)
        {
            bool had = banners.Remove(instanceName ?? "");
            Device.Log("admob: remove banner " + instanceName + (had ? "" : " (none shown)"));
        }

        public void loadInterstitial()
        {
            Device.Log("admob: interstitial " + interstitialId + " load");
            ServiceLoop.Later(() =>
            {
                interstitialLoaded = true;
                interstitialEventHandler?.Invoke(AdmobEvent.onAdLoaded, "");
            });
        }

        public void showInterstitial()
        {
            if (!interstitialLoaded)
            {
                Device.Log("admob: interstitial show: not loaded");
                return;
            }
            Device.Log("admob: interstitial " + interstitialId + " show");
            interstitialLoaded = false;
            ServiceLoop.Later(() => interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, ""));
        }
    }
}
