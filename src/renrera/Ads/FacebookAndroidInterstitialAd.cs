using System;
using UnityEngine;

namespace renrera.Ads
{
	/// <summary>
	/// Singleton wrapper around one Audience Network interstitial; status moves Sleep -&gt; Loading
	/// -&gt; Loaded -&gt; Showing and back to Sleep when the ad closes or the app regains focus.
	/// </summary>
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

		private static readonly object _lock = new object();

		private static readonly string InterstitialAdId = "YOUR_FACEBOOK_PLACEMENT_ID";

		private static FacebookAndroidInterstitialAd instance = null;

		private AudienceNetwork.InterstitialAd interstitialAd;

		private FacebookAndroidInterstitialAd.AdStatus status;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private EventHandler<EventArgs> adClosedHandler;

		private static AudienceNetwork.FBInterstitialAdBridgeCallback loadedCallback;

		private static AudienceNetwork.FBInterstitialAdBridgeErrorCallback failedCallback;

		/// <summary>
		/// Lock-free add/remove: retries the CompareExchange until no other thread swapped the
		/// handler between reading and writing it.
		/// </summary>
		public event EventHandler<EventArgs> OnAdClosed
		{
			add
			{
				EventHandler<EventArgs> eventHandler = this.adClosedHandler;
				EventHandler<EventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.adClosedHandler, (EventHandler<EventArgs>)Delegate.Combine(eventHandler2, value), eventHandler);
				}
				while ((object)eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler<EventArgs> eventHandler = this.adClosedHandler;
				EventHandler<EventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.adClosedHandler, (EventHandler<EventArgs>)Delegate.Remove(eventHandler2, value), eventHandler);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// First access builds a persistent GameObject, creates the ad and starts loading, all
		/// under the lock so two threads cannot build two instances.
		/// </summary>
		public static FacebookAndroidInterstitialAd Instance
		{
			get
			{
				object obj = FacebookAndroidInterstitialAd._lock;
				System.Threading.Monitor.Enter(obj);
				try
				{
					bool flag = FacebookAndroidInterstitialAd.instance != null;
					if (!flag)
					{
						GameObject gameObject = new GameObject();
						UnityEngine.Object.DontDestroyOnLoad(gameObject);
						gameObject.AddComponent<FacebookAndroidInterstitialAd>();
						gameObject.name = "FacebookAndroidInterstitialAd";
						FacebookAndroidInterstitialAd.instance = gameObject.GetComponent<FacebookAndroidInterstitialAd>();
						FacebookAndroidInterstitialAd.instance.CreateInterstitialAd();
						FacebookAndroidInterstitialAd.instance.LoadInterstitial();
					}
					return FacebookAndroidInterstitialAd.instance;
				}
				finally
				{
					System.Threading.Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Clears the callbacks on any previous ad before disposing it so a late callback cannot
		/// change status for the new one. Status is reset to Sleep so LoadInterstitial will run.
		/// </summary>
		private void CreateInterstitialAd()
		{
			bool flag = this.interstitialAd != null;
			if (flag)
			{
				this.interstitialAd.InterstitialAdDidLoad = null;
				this.interstitialAd.InterstitialAdDidFailWithError = null;
				this.interstitialAd.InterstitialAdDidClose = null;
				this.interstitialAd.Dispose();
			}
			this.status = FacebookAndroidInterstitialAd.AdStatus.Sleep;
			this.interstitialAd = new AudienceNetwork.InterstitialAd(FacebookAndroidInterstitialAd.InterstitialAdId);
			this.interstitialAd.Register(base.gameObject);
			AudienceNetwork.InterstitialAd loadTarget = this.interstitialAd;
			// The load and error callbacks are cached statically and write through the static
			// instance, not this object.
			bool flag2 = FacebookAndroidInterstitialAd.loadedCallback == null;
			if (flag2)
			{
				FacebookAndroidInterstitialAd.loadedCallback = delegate
				{
					FacebookAndroidInterstitialAd.instance.status = FacebookAndroidInterstitialAd.AdStatus.Loaded;
				};
			}
			loadTarget.InterstitialAdDidLoad = FacebookAndroidInterstitialAd.loadedCallback;
			AudienceNetwork.InterstitialAd errorTarget = this.interstitialAd;
			bool flag3 = FacebookAndroidInterstitialAd.failedCallback == null;
			if (flag3)
			{
				// On failure a retry is scheduled 30 seconds later; Sleep must be set first or
				// LoadInterstitial would skip it.
				FacebookAndroidInterstitialAd.failedCallback = delegate(string error)
				{
					FacebookAndroidInterstitialAd.instance.status = FacebookAndroidInterstitialAd.AdStatus.Sleep;
					FacebookAndroidInterstitialAd.instance.Invoke("LoadInterstitial", 30f);
				};
			}
			errorTarget.InterstitialAdDidFailWithError = FacebookAndroidInterstitialAd.failedCallback;
			// After closing, a fresh ad is created and loaded before listeners are told, so a
			// listener that calls Show sees Loading rather than a disposed ad.
			this.interstitialAd.InterstitialAdDidClose = delegate
			{
				this.CreateInterstitialAd();
				this.LoadInterstitial();
				bool flag4 = FacebookAndroidInterstitialAd.instance.adClosedHandler != null;
				if (flag4)
				{
					this.adClosedHandler(FacebookAndroidInterstitialAd.instance, null);
				}
			};
		}

		/// <summary>
		/// Only starts a load from Sleep, so repeated calls while Loading, Loaded or Showing do
		/// nothing.
		/// </summary>
		private void LoadInterstitial()
		{
			bool flag = this.status != FacebookAndroidInterstitialAd.AdStatus.Sleep;
			if (!flag)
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
			this.status = FacebookAndroidInterstitialAd.AdStatus.Destroyed;
			bool flag = this.interstitialAd != null;
			if (flag)
			{
				this.interstitialAd.Dispose();
			}
			UnityEngine.Object.Destroy(this);
		}

		/// <summary>
		/// Returns false unless an ad is fully loaded; callers must handle that.
		/// </summary>
		public bool Show()
		{
			bool flag = this.status != FacebookAndroidInterstitialAd.AdStatus.Loaded;
			bool result;
			if (flag)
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

		/// <summary>
		/// Coming back to the app while status is still Showing means no close event arrived, so
		/// the ad is rebuilt here instead.
		/// </summary>
		private void OnApplicationFocus(bool hasFocus)
		{
			bool flag = hasFocus && this.status != FacebookAndroidInterstitialAd.AdStatus.Destroyed && this.status == FacebookAndroidInterstitialAd.AdStatus.Showing;
			if (flag)
			{
				this.status = FacebookAndroidInterstitialAd.AdStatus.Sleep;
				this.CreateInterstitialAd();
				this.LoadInterstitial();
			}
		}
	}
}
