/*
 * Keeps one Audience Network interstitial on a lazily created object that survives scene loads.
 * Its status goes Sleep, Loading, Loaded, Showing and back to Sleep. The first access to Instance
 * creates the ad and starts loading. A failed load retries after 30 seconds. Closing the ad, or
 * regaining focus while Showing, replaces it with a fresh one and loads that; closing also raises
 * OnAdClosed.
 */
using System;
using UnityEngine;

namespace renrera.Ads
{
	public class FacebookAndroidInterstitialAd : MonoBehaviour
	{
		public enum AdStatus
		{
			Sleep,
			Loading,
			Loaded,
			Showing,
			Destroyed
		}

		/// <summary>
		/// Serializes the creation check in Instance.
		/// </summary>
		private static readonly object _lock = new object();

		private static readonly string InterstitialAdId = "YOUR_FACEBOOK_PLACEMENT_ID";

		private static FacebookAndroidInterstitialAd instance = null;

		private AudienceNetwork.InterstitialAd interstitialAd;

		private FacebookAndroidInterstitialAd.AdStatus status;

		/// <summary>
		/// Created once and reused for every new ad; these act on the static instance rather than
		/// on the object that set them.
		/// </summary>
		private static AudienceNetwork.FBInterstitialAdBridgeCallback loadedCallback;

		private static AudienceNetwork.FBInterstitialAdBridgeErrorCallback failedCallback;

		public event EventHandler<EventArgs> OnAdClosed;

		public static FacebookAndroidInterstitialAd Instance
		{
			get
			{
				lock (FacebookAndroidInterstitialAd._lock)
				{
					if (FacebookAndroidInterstitialAd.instance == null)
					{
						GameObject gameObject = new GameObject();
						// Created on first access, kept across scene loads, and starts its first
						// load immediately.
						UnityEngine.Object.DontDestroyOnLoad(gameObject);
						gameObject.AddComponent<FacebookAndroidInterstitialAd>();
						gameObject.name = "FacebookAndroidInterstitialAd";
						FacebookAndroidInterstitialAd.instance = gameObject.GetComponent<FacebookAndroidInterstitialAd>();
						FacebookAndroidInterstitialAd.instance.CreateInterstitialAd();
						FacebookAndroidInterstitialAd.instance.LoadInterstitial();
					}
					return FacebookAndroidInterstitialAd.instance;
				}
			}
		}

		private void CreateInterstitialAd()
		{
			if (this.interstitialAd != null)
			{
				this.interstitialAd.InterstitialAdDidLoad = null;
				this.interstitialAd.InterstitialAdDidFailWithError = null;
				this.interstitialAd.InterstitialAdDidClose = null;
				this.interstitialAd.Dispose();
			}
			// Recreating resets status to Sleep, which LoadInterstitial requires before it will
			// load.
			this.status = FacebookAndroidInterstitialAd.AdStatus.Sleep;
			this.interstitialAd = new AudienceNetwork.InterstitialAd(FacebookAndroidInterstitialAd.InterstitialAdId);
			this.interstitialAd.Register(base.gameObject);
			if (FacebookAndroidInterstitialAd.loadedCallback == null)
			{
				FacebookAndroidInterstitialAd.loadedCallback = delegate
				{
					FacebookAndroidInterstitialAd.instance.status = FacebookAndroidInterstitialAd.AdStatus.Loaded;
				};
			}
			this.interstitialAd.InterstitialAdDidLoad = FacebookAndroidInterstitialAd.loadedCallback;
			if (FacebookAndroidInterstitialAd.failedCallback == null)
			{
				FacebookAndroidInterstitialAd.failedCallback = delegate(string error)
				{
					FacebookAndroidInterstitialAd.instance.status = FacebookAndroidInterstitialAd.AdStatus.Sleep;
					// Invoke by name calls the private LoadInterstitial after 30 s; status is
					// Sleep again, so it starts a new load.
					FacebookAndroidInterstitialAd.instance.Invoke("LoadInterstitial", 30f);
				};
			}
			this.interstitialAd.InterstitialAdDidFailWithError = FacebookAndroidInterstitialAd.failedCallback;
			// A fresh ad is created and loaded before OnAdClosed subscribers run.
			this.interstitialAd.InterstitialAdDidClose = delegate
			{
				this.CreateInterstitialAd();
				this.LoadInterstitial();
				if (FacebookAndroidInterstitialAd.instance.OnAdClosed != null)
				{
					this.OnAdClosed(FacebookAndroidInterstitialAd.instance, null);
				}
			};
		}

		private void LoadInterstitial()
		{
			// Only Sleep starts a load, so calls while Loading, Loaded or Showing do nothing.
			if (this.status == FacebookAndroidInterstitialAd.AdStatus.Sleep)
			{
				this.status = FacebookAndroidInterstitialAd.AdStatus.Loading;
				this.interstitialAd.LoadAd();
			}
		}

		public FacebookAndroidInterstitialAd.AdStatus GetAdStatus()
		{
			return this.status;
		}

		public void Destroy()
		{
			// Destroyed stops the focus handler from recreating the ad; Destroy(this) removes only
			// this component, not its GameObject.
			this.status = FacebookAndroidInterstitialAd.AdStatus.Destroyed;
			if (this.interstitialAd != null)
			{
				this.interstitialAd.Dispose();
			}
			UnityEngine.Object.Destroy(this);
		}

		public bool Show()
		{
			bool result;
			// Returns false unless Loaded; on success it logs the placement and marks the ad
			// Showing.
			if (this.status != FacebookAndroidInterstitialAd.AdStatus.Loaded)
			{
				result = false;
			}
			else
			{
				valnoVex.CommonUtil.FlurryAndLog(true, "[Ads][Facebook]" + FacebookAndroidInterstitialAd.InterstitialAdId);
				this.interstitialAd.Show();
				this.status = FacebookAndroidInterstitialAd.AdStatus.Showing;
				result = true;
			}
			return result;
		}

		private void OnApplicationFocus(bool hasFocus)
		{
			// Returning to the app while Showing is taken as the ad having ended, so a replacement
			// is created and loaded.
			if (hasFocus && this.status != FacebookAndroidInterstitialAd.AdStatus.Destroyed && this.status == FacebookAndroidInterstitialAd.AdStatus.Showing)
			{
				this.status = FacebookAndroidInterstitialAd.AdStatus.Sleep;
				this.CreateInterstitialAd();
				this.LoadInterstitial();
			}
		}
	}
}
