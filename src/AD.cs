using System;
using UnityEngine;
using admob;
using ChartboostSDK;
using TORVONO;

public class AD : MonoBehaviour
{
	public static AD ad;

	[NonSerialized]
	public GameControl gam;

	public bool loadflag;

	public bool hascash;

	private bool _day20;

	private bool _cbhooked;

	/// <summary>
	/// "hsales" gates ads: any value other than 2 shows AdMob banner and interstitial; only 0 also
	/// hooks the Chartboost reward.
	/// </summary>
	private void Start()
	{
		AD.ad = this;
		bool flag = PlayerPrefs.GetInt("hsales") != 2;
		if (flag)
		{
			Admob admobInstance = Admob.Instance();
			admobInstance.initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
			// Converts pixels to density-independent units (160 dpi baseline): 1080 px at 480 dpi
			// gives 360 wide, so the banner height stays 50.
			float num = Screen.dpi / 160f;
			int num2 = 50;
			int num3 = (int)((float)Screen.width / num);
			bool flag2 = num3 > 800;
			if (flag2)
			{
				num2 = 100;
			}
			AdSize size = new AdSize(num3, num2);
			Admob.Instance().showBannerRelative(size, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
			Admob eventSource = Admob.Instance();
			eventSource.interstitialEventHandler = (Admob.AdmobEventHandler)Delegate.Combine(eventSource.interstitialEventHandler, new Admob.AdmobEventHandler(this.onInterstitialEvent));
			Admob.Instance().loadInterstitial();
		}
		bool flag3 = PlayerPrefs.GetInt("hsales") == 0;
		if (flag3)
		{
			Chartboost.didCompleteRewardedVideo = (Action<CBLocation, int>)Delegate.Combine(Chartboost.didCompleteRewardedVideo, new Action<CBLocation, int>(this.Chartboost_didCompleteRewardedVideo));
			this._cbhooked = true;
		}
		// Both dates go through short-date strings so the day difference ignores time of day;
		// "anzhuandate" must parse or Convert.ToDateTime throws.
		string a = DateTime.Now.ToShortDateString();
		string @string = PlayerPrefs.GetString("anzhuandate");
		DateTime time_start = Convert.ToDateTime(@string);
		DateTime time_end = Convert.ToDateTime(a);
		TimeSpan time_span = time_end - time_start;
		this._day20 = false;
		bool flag4 = time_span.Days > 20;
		if (flag4)
		{
			this._day20 = true;
		}
	}

	/// <summary>
	/// Caches a rewarded video only after more than 20 days, "Tosc" over 20 or "Nohins" over 3, and
	/// only while "hsales" is 0.
	/// </summary>
	public void cache()
	{
		bool flag = this._day20 || PlayerPrefs.GetInt("Tosc") > 20 || PlayerPrefs.GetInt("Nohins") > 3;
		if (flag)
		{
			bool flag2 = PlayerPrefs.GetInt("hsales") == 0;
			if (flag2)
			{
				bool flag3 = !Chartboost.hasRewardedVideo(CBLocation.Default);
				if (flag3)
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
	/// Grants one coin whether or not the coin panel exists, then stores the grant time in
	/// "sctime".
	/// </summary>
	private void Chartboost_didCompleteRewardedVideo(CBLocation arg1, int arg2)
	{
		PlaySound.Psound.playsound(2);
		bool flag = jinbi.single == null;
		if (flag)
		{
			jinbi.addcoin(1);
		}
		else
		{
			jinbi.single.Setcoin(1);
		}
		string value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		PlayerPrefs.SetString("sctime", value);
		Shangcheng.sc.free();
		SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters("[Freehint]success", valnoVex.CommonUtil.getDictionary("scene", StartControl.scen));
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Video[Ads][Chartboost]YOUR_CHARTBOOST_APP_ID,YOUR_CHARTBOOST_APP_SIGNATURE");
    }

	/// <summary>
	/// On close, the time is recorded, the next interstitial is requested and the game resumes;
	/// loadflag stays false until the next onAdLoaded.
	/// </summary>
	private void onInterstitialEvent(string eventName, string msg)
	{
		bool flag = eventName == AdmobEvent.onAdClosed;
		if (flag)
		{
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("[Ads][Admob]YOUR_ADMOB_BANNER_ID,YOUR_ADMOB_INTERSTITIAL_ID");
            GameControl gameControl = this.gam;
			gameControl.Gktime = DateTime.Now;
			this.loadflag = false;
			Admob.Instance().loadInterstitial();
			this.gam.startsuccess();
		}
		else
		{
			bool flag2 = eventName == AdmobEvent.onAdLoaded;
			if (flag2)
			{
				this.loadflag = true;
			}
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
		
		Chartboost.showRewardedVideo(CBLocation.Default);
	}

	/// <summary>
	/// Must mirror the subscriptions in Start; the Chartboost one goes if Start added it, even when
	/// "hsales" has changed since (ads removed by a purchase).
	/// </summary>
	private void OnDestroy()
	{
		Admob.Instance().interstitialEventHandler = (Admob.AdmobEventHandler)Delegate.Remove(Admob.Instance().interstitialEventHandler, new Admob.AdmobEventHandler(this.onInterstitialEvent));
		bool flag = this._cbhooked;
		if (flag)
		{
			Chartboost.didCompleteRewardedVideo = (Action<CBLocation, int>)Delegate.Remove(Chartboost.didCompleteRewardedVideo, new Action<CBLocation, int>(this.Chartboost_didCompleteRewardedVideo));
		}
	}
}
