// Stands in for the Audience Network ads SDK's interstitial (AudienceNetwork.InterstitialAd), with the
// members that src/renrera/Ads/FacebookAndroidInterstitialAd.cs calls. No ad network is reached:
// LoadAd calls InterstitialAdDidLoad on the next frame, Show of a loaded ad calls
// InterstitialAdDidClose on the next frame, and a disposed ad calls nothing. Callbacks run on the
// engine's main loop. Each call writes one device log line.
// The SDK's callback delegate types (FBInterstitialAdBridgeCallback, ...ErrorCallback) are declared
// in src/AudienceNetwork/FBAdUnityBridge.cs, which this assembly cannot see, so the load and error
// callbacks are held as Delegate and the close callback, which src assigns an anonymous method, as
// Action.
using System;
using StandIns;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        readonly string placementId;
        bool loaded, disposed;

        /// <summary>An FBInterstitialAdBridgeCallback: the ad has loaded.</summary>
        public Delegate InterstitialAdDidLoad;
        /// <summary>An FBInterstitialAdBridgeErrorCallback(string error): the ad failed to load.</summary>
        public Delegate InterstitialAdDidFailWithError;
        /// <summary>The shown ad was closed.</summary>
        public Action InterstitialAdDidClose;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
            Device.Log("audience: interstitial " + placementId + " created");
        }

        public void Register(GameObject gameObject) =>
            Device.Log("audience: interstitial " + placementId + " registered with " + (gameObject != null ? gameObject.name : "nothing"));

        public void LoadAd()
        {
            if (disposed) { Device.Log("audience: interstitial " + placementId + " load after dispose"); return; }
            Device.Log("audience: interstitial " + placementId + " load");
            ServiceLoop.Later(() =>
            {
                if (disposed) return;
                loaded = true;
                InterstitialAdDidLoad?.DynamicInvoke();
            });
        }

        public void Show()
        {
            if (!loaded || disposed)
            {
                Device.Log("audience: interstitial " + placementId + " show: not loaded");
                return;
            }
            Device.Log("audience: interstitial " + placementId + " show");
            loaded = false;
            ServiceLoop.Later(() =>
            {
                if (!disposed) InterstitialAdDidClose?.Invoke();
            });
        }

        public void Dispose()
        {
            disposed = true;
            loaded = false;
            Device.Log("audience: interstitial " + placementId + " dispose");
        }
    }
}
