/*
 * Sets up Admob banner and interstitial ads and a Chartboost rewarded video, gated by the "hsales"
 * preference: any value other than 2 gets Admob, and only 0 gets Chartboost. Start registers the
 * instance as AD.ad and works out once whether more than 20 days have passed since the stored
 * "anzhuandate". cache uses that flag and two play counters to decide whether to prefetch a
 * rewarded video. Closing an interstitial stamps gam.Gktime, requests the next interstitial and
 * calls gam.startsuccess, so gam must be assigned before any interstitial is shown.
 */
using System;
using UnityEngine;
using admob;
using ChartboostSDK;
using TORVONO;

public class AD : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the latest instance; other code reaches the component through it.
	/// </summary>
	public static AD ad;

	[NonSerialized]
	public GameControl gam;

	/// <summary>
	/// True from an Admob onAdLoaded event until the next close, so callers can check it before
	/// adshow.
	/// </summary>
	public bool loadflag;

	/// <summary>
	/// Set only by cache when Chartboost already reports a rewarded video ready; nothing here
	/// clears it.
	/// </summary>
	public bool hascash;

	private bool _day20;

	/// <summary>
	/// Records whether Start subscribed to the Chartboost reward event, so OnDestroy removes only
	/// what was added.
	/// </summary>
	private bool _cbhooked;

	private void Start()
	{
		AD.ad = this;
		if (PlayerPrefs.GetInt("hsales") != 2)
		{
			Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
			// Converts pixels to density-independent units: 1080 px at 480 dpi gives density 3 and
			// width 360, which keeps the 50-high banner; widths above 800 units use 100.
			float density = Screen.dpi / 160f;
			int bannerHeight = 50;
			int bannerWidth = (int)(Screen.width / density);
			if (bannerWidth > 800)
			{
				bannerHeight = 100;
			}
			AdSize size = new AdSize(bannerWidth, bannerHeight);
			Admob.Instance().showBannerRelative(size, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
			Admob.Instance().interstitialEventHandler += this.onInterstitialEvent;
			Admob.Instance().loadInterstitial();
		}
		if (PlayerPrefs.GetInt("hsales") == 0)
		{
			Chartboost.didCompleteRewardedVideo += this.Chartboost_didCompleteRewardedVideo;
			this._cbhooked = true;
		}
		// Both values go through short date strings, so the difference counts calendar days rather
		// than elapsed hours; an empty "anzhuandate" makes Convert.ToDateTime throw.
		string today = DateTime.Now.ToShortDateString();
		string installDate = PlayerPrefs.GetString("anzhuandate");
		DateTime time_start = Convert.ToDateTime(installDate);
		DateTime time_end = Convert.ToDateTime(today);
		TimeSpan time_span = time_end - time_start;
		this._day20 = false;
		if (time_span.Days > 20)
		{
			this._day20 = true;
		}
	}

	public void cache()
	{
		// Prefetch only for qualifying players (installed over 20 days, "Tosc" above 20 or
		// "Nohins" above 3), and only when hsales is 0, matching the subscription in Start.
		if (this._day20 || PlayerPrefs.GetInt("Tosc") > 20 || PlayerPrefs.GetInt("Nohins") > 3)
		{
			if (PlayerPrefs.GetInt("hsales") == 0)
			{
				if (!Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					Chartboost.cacheRewardedVideo(CBLocation.Default);
				}
				else
				{
					this.hascash = true;
				}
			}
		}
	}

	/// <summary>
	/// Grants one coin, through jinbi.addcoin when no jinbi.single exists and otherwise through
	/// that instance, then stamps "sctime" and calls Shangcheng.sc.free; the location and amount
	/// arguments are not used.
	/// </summary>
	private void Chartboost_didCompleteRewardedVideo(CBLocation arg1, int arg2)
	{
		PlaySound.Psound.playsound(2);
		if (jinbi.single == null)
		{
			jinbi.addcoin(1);
		}
		else
		{
			jinbi.single.Setcoin(1);
		}
		PlayerPrefs.SetString("sctime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		Shangcheng.sc.free();
		SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters("[Freehint]success", valnoVex.CommonUtil.getDictionary("scene", StartControl.scen));
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Video[Ads][Chartboost]YOUR_CHARTBOOST_APP_ID,YOUR_CHARTBOOST_APP_SIGNATURE");
    }

	private void onInterstitialEvent(string eventName, string msg)
	{
		if (eventName == AdmobEvent.onAdClosed)
		{
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("[Ads][Admob]YOUR_ADMOB_BANNER_ID,YOUR_ADMOB_INTERSTITIAL_ID");
			// gam must be non-null here; loadflag stays false until the newly requested ad raises
			// onAdLoaded.
			this.gam.Gktime = DateTime.Now;
			this.loadflag = false;
			Admob.Instance().loadInterstitial();
			this.gam.startsuccess();
		}
		else if (eventName == AdmobEvent.onAdLoaded)
		{
			this.loadflag = true;
		}
	}

	public void remove()
	{
		Admob.Instance().removeBanner("defaultBanner");
	}

	public void adshow()
	{
		Admob.Instance().showInterstitial();
	}

	public void load()
	{
		Admob.Instance().loadInterstitial();
	}

	public void jili()
	{
		
		// Shows without checking hascash; cache is what prefetches the video.
		Chartboost.showRewardedVideo(CBLocation.Default);
	}

	/// <summary>
	/// Must mirror the subscriptions in Start; the Chartboost one goes if Start added it, even when
	/// "hsales" has changed since (ads removed by a purchase).
	/// </summary>
	private void OnDestroy()
	{
		Admob.Instance().interstitialEventHandler -= this.onInterstitialEvent;
		if (this._cbhooked)
		{
			Chartboost.didCompleteRewardedVideo -= this.Chartboost_didCompleteRewardedVideo;
		}
	}
}
