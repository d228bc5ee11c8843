// Stands in for the mobile ads SDK's Unity API (namespace GoogleMobileAds.Api), with the members that
// src/ADManager.cs calls and the types that src/GoogleMobileAds/Common/*.cs name. No ad network is
// reached: an ad that is asked to load is loaded on the next frame (OnAdLoaded), IsLoaded answers,
// Show of a loaded ad fires OnAdClosed on the next frame, and a rewarded video fires OnAdRewarded then
// OnAdClosed. Events run on the engine's main loop. Each request writes one device log line.
using System;
using StandIns;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        public AdSize(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public override string ToString() => Width + "x" + Height;
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>Named by src/GoogleMobileAds/Common/IAdLoaderClient.cs; nothing raises it.</summary>
    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Device.Log("ads: interstitial " + adUnitId + " load");
            ServiceLoop.Later(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                Device.Log("ads: interstitial " + adUnitId + " show: not loaded");
                return;
            }
            Device.Log("ads: interstitial " + adUnitId + " show");
            loaded = false;
            ServiceLoop.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Device.Log("ads: banner " + adUnitId + " " + adSize + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) { Device.Log("ads: banner " + adUnitId + " load after destroy"); return; }
            Device.Log("ads: banner " + adUnitId + " load");
            ServiceLoop.Later(() =>
            {
                if (!destroyed) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void SetPosition(AdPosition position) => Device.Log("ads: banner " + adUnitId + " at " + position);

        public void SetPosition(int x, int y) => Device.Log("ads: banner " + adUnitId + " at " + x + "," + y);

        public void Destroy()
        {
            destroyed = true;
            Device.Log("ads: banner " + adUnitId + " destroy");
        }
    }

    /// <summary>The one rewarded-video ad of the app (one per run of the app).</summary>
    public class RewardBasedVideoAd
    {
        static readonly PerRun<RewardBasedVideoAd> current = new PerRun<RewardBasedVideoAd>();
        bool loaded;
        string adUnitId;

        public static RewardBasedVideoAd Instance => current.Value;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Device.Log("ads: rewarded video " + adUnitId + " load");
            ServiceLoop.Later(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                Device.Log("ads: rewarded video show: not loaded");
                return;
            }
            Device.Log("ads: rewarded video " + adUnitId + " show");
            loaded = false;
            ServiceLoop.Later(() => OnAdRewarded?.Invoke(this, EventArgs.Empty));
            ServiceLoop.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }
}
