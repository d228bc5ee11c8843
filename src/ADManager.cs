/*
 * Manages the game's ads from three networks: Google interstitials and a bottom banner, a Facebook
 * interstitial, and rewarded videos from Google with Chartboost as the fallback. Start subscribes
 * to each network's events and begins loading, except that interstitials and the banner are
 * skipped when ads are removed and rewarded videos when the player has bought in-app. Load
 * callbacks fill UsefulInterstitialAdList and set hascash, and failure callbacks schedule retries
 * by coroutine. ShowAd and ShowRewardedVideo flag WaitForAds before calling Show, and close and
 * reward callbacks raise this class's events and grant coins or run a one-shot ForceRewardAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using GoogleMobileAds.Api;
using ChartboostSDK;
using Model;
using UnityEngine;
using renrera.Ads;
using valnoVex;
using TORVONO;

/// <summary>
/// Payload for RewardVideoAdHandler: type is TYPE_SHOWED when a rewarded video closes and
/// TYPE_CACHED when one finishes loading, from either network.
/// </summary>
public class RewardEventArg : EventArgs
{
    public static readonly int TYPE_SHOWED = 1;
    public static readonly int TYPE_CACHED = 2;        
    public int type;
}
public class ADManager : SingletonMono<ADManager>
{
    private static readonly string bannerId = "ca-app-pub-0000000000000000/0000000001";
    private static readonly string bannerIdOther = "ca-app-pub-0000000000000000/0000000002";
    private static readonly string fullscreenId = "ca-app-pub-0000000000000000/0000000003";
    private static readonly List<string> _interstitialIdArrayList = new List<string>(){ fullscreenId,
                                                                                       "ca-app-pub-0000000000000000/0000000004"
                                                                                    };

    /// <summary>
    /// Google interstitials that reported loaded and are ready to show. ShowAd shows the entry at
    /// index 0, and an ad enters the list only through InterstitialAdOnAdLoaded.
    /// </summary>
    private List<InterstitialAd> UsefulInterstitialAdList = new List<InterstitialAd>();
    private BannerView _bannerView;

    private readonly string rewardVideoId = "ca-app-pub-0000000000000000/0000000005";
    /// <summary>
    /// True once either network has a rewarded video ready. It is cleared when one is shown so a
    /// stale true cannot start a second reward, and set again by the loaded callbacks or by
    /// cache().
    /// </summary>
    public bool hascash=false;
    private bool IsShowAd = true;

    public EventHandler<RewardEventArg> RewardVideoAdHandler;
    public event EventHandler OnFullScreenAdShowedHandler;

    public Freepanl freePanl;
    public GameController gam;

    private string rewardedVideoSrc = "unknown";
    public DateTime Gktime;
    /// <summary>
    /// Optional one-shot replacement for the default coin reward, set by ShowRewardedVideo and
    /// cleared right after it runs.
    /// </summary>
    private Action ForceRewardAction;
    /// <summary>
    /// Set false just before an interstitial is shown and true by the close handler;
    /// HandleFullScreenNoCallBack reads it two seconds later to tell whether a close event arrived.
    /// </summary>
    bool _sendFullScreenAdClosedEvent = false;

    /// <summary>
    /// Counts calls of IsLevelShowAd past the first-show level since the last interstitial; reset
    /// to 0 each time it says to show.
    /// </summary>
    int adShowLevelIntervalCount = 0;

    void Start()
    {
        // The Facebook close event reuses the Google handler; unless its sender is an
        // InterstitialAd, that handler only sets the closed flag and raises the end event.
        FacebookAndroidInterstitialAd.Instance.OnAdClosed += InterstitialAdOnAdClosed;
        if (!Singleton<GameDataManager>.getInstance().RemoveAd)
        {
            InitInterstitialAds();

            //索尼不给过广告
            if (!Singleton<GameDataManager>.getInstance().isSonyDevice())
            {
                InitBannerViews();
            }           
        }

        // Rewarded videos and their callbacks depend only on in-app purchase, not on RemoveAd.
        if (!Singleton<GameDataManager>.getInstance().HasInAppPurchased())
        {
            loadRewardVideo();
            RewardBasedVideoAd.Instance.OnAdRewarded += HandleGoogleRewardVideoRewarded;
            RewardBasedVideoAd.Instance.OnAdClosed += GoogleRewardVideoClosed;
            RewardBasedVideoAd.Instance.OnAdLoaded += GoogleRewardVideoLoaded;
            Chartboost.didCompleteRewardedVideo += HandleChartboostRewardVideoRewarded;
            Chartboost.didCloseRewardedVideo += ChartboostRewardVideoClosed;
            Chartboost.didCacheRewardedVideo += ChartboostRewardVideoLoaded;
        }
    }

    private void InitInterstitialAds()
    {     
        // Each id gets its own ad object with the same three handlers, so several interstitials
        // can load at once and whichever loads first is shown first.
        foreach (string id in _interstitialIdArrayList)
        {
            var ad = new InterstitialAd(id);
            ad.OnAdLoaded += InterstitialAdOnAdLoaded;
            ad.OnAdFailedToLoad += InterstitialAdFailedToLoad;
            ad.OnAdClosed += InterstitialAdOnAdClosed;
            AdRequest request = new AdRequest.Builder().Build();
            ad.LoadAd(request);
        }
    }

    /// <summary>
    /// Converts the screen width from pixels to density-independent units on a 160 dpi baseline for
    /// a full-width banner. Example: 1080 px at 320 dpi gives density 2, width 540 and height 50;
    /// 1280 px at 160 dpi gives width 1280, which is over 800, so height 100.
    /// </summary>
    private AdSize getAdSize() {

        float pixelDensity = Screen.dpi / 160f;
        int height = 50;
        int width = (int)(Screen.width / pixelDensity);
        if (width > 800) {
            height = 100;
        }
        AdSize size = new AdSize(width, height);
        return size;
    }

    private void InitBannerViews()
    {
        Debug.Log("banner init");
        if (_bannerView!=null)
        {
            Debug.Log("banner exist");
            return;
        }

        this._bannerView = new BannerView(bannerId, getAdSize(), AdPosition.Bottom);

        // Called when an ad request failed to load.
        this._bannerView.OnAdFailedToLoad += BannerViewOnAdFailedToLoad;
        this._bannerView.OnAdLoaded += BannerViewOnAdLoaded;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        this._bannerView.LoadAd(request);
    }

    void BannerViewOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(" banner load failed:"+e.Message);
        // The sender is the failed banner itself, so the same object is reloaded after 30 seconds
        // rather than created anew.
        StartCoroutine(DelayReloadBanner(sender as BannerView)); 
    }
    IEnumerator DelayReloadBanner(BannerView banner)
    {
        yield return new WaitForSeconds(30);
        AdRequest request = new AdRequest.Builder().Build();
        Debug.Log(" banner reload");
        banner.LoadAd(request);
    }

    void BannerViewOnAdLoaded(object sender, EventArgs e)
    {
        //归商城管
        if (!IsShowAd)
        {
            // A banner that finishes loading after remove() turned ads off is destroyed here,
            // which covers a load already in flight when remove ran.
            BannerView ad = sender as BannerView;
            if (ad!=null)
            {
                ad.Destroy();
                _bannerView = null;
            }
        }
    }

    private void RequestInterstitialAd(InterstitialAd ad)
    {
        AdRequest request = new AdRequest.Builder().Build();
        ad.LoadAd(request);
    }

    void InterstitialAdOnAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("Google InterstitialAdOnAdLoaded");
        UsefulInterstitialAdList.Add(sender as InterstitialAd);
    }

    void InterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Google InterstitialAdFailedToLoad");
        // Retries the same ad after 5 seconds; the cycle repeats for as long as loads keep
        // failing.
        StartCoroutine(DelayReloadInterstitialAd(sender as InterstitialAd));
    }

    IEnumerator DelayReloadInterstitialAd(InterstitialAd ad)
    {
        yield return new WaitForSeconds(5);
        RequestInterstitialAd(ad);
    }

    private bool isInterADLoaded()
    {
        // Either a Google interstitial in the list or a loaded Facebook one is enough for ShowAd
        // to go ahead.
        return UsefulInterstitialAdList.Count > 0 || FacebookAndroidInterstitialAd.Instance.GetAdStatus()==FacebookAndroidInterstitialAd.AdStatus.Loaded;
    }

    void InterstitialAdOnAdClosed(object sender, EventArgs e)
    {
        // Set first so the two-second fallback in HandleFullScreenNoCallBack does nothing once a
        // real close has arrived.
        _sendFullScreenAdClosedEvent = true;
        InterstitialAd ad = sender as InterstitialAd;
        if (ad!=null)
        {
            Debug.Log("Google InterstitialAdOnAdClosed");
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent(string.Format("wordscape_[Ads][Admob]{0},{1}", bannerId, fullscreenId));
            // An ad that has been shown no longer reports loaded, so it leaves the list and a
            // fresh load starts; it rejoins the list when that load succeeds.
            if (!ad.IsLoaded())
            {
                UsefulInterstitialAdList.Remove(ad);
                RequestInterstitialAd(ad);
            }            
        }
        // Raised for Google, Facebook and fallback closes alike.
        sendFullScreenAdEndEvent();
    }

    void HandleFullScreenNoCallBack()
    {
        // Runs two seconds after ShowAd via Invoke. If no close has come by then, it acts as if
        // the shown ad closed, passing the list head that ShowAd showed, or null when the Facebook
        // ad was used.
        if (_sendFullScreenAdClosedEvent)
        {
            return;
        }
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("FullScreenAdNotCallBack");             
        if (UsefulInterstitialAdList.Count > 0)
        {
            InterstitialAdOnAdClosed(UsefulInterstitialAdList[0], null);
        }
        else
        {
            InterstitialAdOnAdClosed(null, null);
        }
    }

    public void SetBannerViewState(bool show)
    {
        if (_bannerView != null)
        {
            if (show)
            {
                _bannerView.SetPosition(AdPosition.Bottom);
            }
            else
            {
                // Moving the banner far off screen hides it while keeping it loaded, so showing it
                // again needs no new request.
                _bannerView.SetPosition(-3000, -3000);
            }
        }
    }

    private void loadRewardVideo()
    {        
        var adRequest = new AdRequest.Builder().Build();
        // Both networks load together; ShowRewardedVideo prefers Google and falls back to
        // Chartboost's HomeScreen location.
        RewardBasedVideoAd.Instance.LoadAd(adRequest, rewardVideoId);
        Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
    }

    public void HandleGoogleRewardVideoRewarded(object sender, EventArgs args)
    {
        Debug.Log("reward end");
        CommonUtil.FlurryAndLog(true, "RewardVideoDone","src", rewardedVideoSrc);
        // With no forced action the default reward grants coins; otherwise the action runs once
        // and is cleared, so a later video gives the default reward.
        if (ForceRewardAction == null)
        {
            rewardWatchingVideo();
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Video[Ads][Admob]" + rewardVideoId);
        }        
        else
        {
            ForceRewardAction();
            ForceRewardAction = null;
        }       
    }

    private void HandleChartboostRewardVideoRewarded(CBLocation location, int reward)
    {
        // Word-find's AD shows its videos at Default; only this manager's HomeScreen ones are its own.
        if (location != CBLocation.HomeScreen) return;
        CommonUtil.FlurryAndLog(true, "RewardVideoDone", "src", rewardedVideoSrc);
        if (ForceRewardAction == null)
        {
            rewardWatchingVideo();
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Video[Ads][Chartboost]000000000000000000000000");
        }
        else
        {
            ForceRewardAction();
            ForceRewardAction = null;
        }      
    }

    private void GoogleRewardVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("reward close");
        if (RewardVideoAdHandler != null)
        {
            // Raised on close whether or not the reward callback fired, so listeners cannot tell a
            // skipped video from a finished one by this event.
            RewardVideoAdHandler(this, new RewardEventArg(){type= RewardEventArg.TYPE_SHOWED });
        }
    }

    private void ChartboostRewardVideoClosed(CBLocation location)
    {
        // Unlike the Chartboost reward handler, this close handler does not check the location.
        if (RewardVideoAdHandler != null)
        {
            RewardVideoAdHandler(this, new RewardEventArg() { type = RewardEventArg.TYPE_SHOWED });
        }
    }

    private void GoogleRewardVideoLoaded(object sender, EventArgs args)
    {
        // Marks a video ready and tells listeners with TYPE_CACHED.
        hascash = true;
        if (RewardVideoAdHandler != null)
        {
            RewardVideoAdHandler(this, new RewardEventArg() { type = RewardEventArg.TYPE_CACHED });
        }
    }

    private void ChartboostRewardVideoLoaded(CBLocation location)
    {
        hascash = true;
        if (RewardVideoAdHandler != null)
        {
            RewardVideoAdHandler(this, new RewardEventArg() { type = RewardEventArg.TYPE_CACHED });
        }
    }

    public bool IsRewardedVideoCached
    {
        get {
            // Reading this property has a side effect: when nothing is cached it calls cache(),
            // which sets hascash at once if either network already holds a video, or else starts a
            // load and the property returns false.
            if (!hascash)
            {
                cache();
            }
            return hascash;
        }
    }

    public void ShowRewardedVideo(string rewardedVideoSrc)
    {
        ShowRewardedVideo(null,rewardedVideoSrc);
    }

    public void ShowRewardedVideo(Action ForceRewardAction,string rewardedVideoSrc)
    {
        //先做变量处理,防止重复广告奖励
        hascash = false;
        // Kept for the RewardVideoDone log sent by whichever reward callback fires.
        this.rewardedVideoSrc = rewardedVideoSrc;
        this.ForceRewardAction = ForceRewardAction;

        // If neither network has a video, nothing is shown and no callback follows, yet hascash
        // and the stored action stay as set above.
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            // Flagging WaitForAds first keeps the focus change caused by the video from starting
            // an interstitial when the player returns.
            WaitForAds.Instance.OnShowingFullScreenAd();
            RewardBasedVideoAd.Instance.Show();
            CommonUtil.FlurryAndLog(true, "RewardVideoTap","src",rewardedVideoSrc);
        }        
        else if ( Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            WaitForAds.Instance.OnShowingFullScreenAd();
            Chartboost.showRewardedVideo(CBLocation.HomeScreen);
            CommonUtil.FlurryAndLog(true, "RewardVideoTap","src",rewardedVideoSrc);
        }
    }

    public void cache()
    {
        if (!Singleton<GameDataManager>.getInstance().HasInAppPurchased())
        {
            // In the editor nothing is loaded and hascash stays as it was.
            if (UnityEngine.Application.isEditor)
                return;
            // Loads only when neither network has a video; otherwise the ready one is recorded in
            // hascash.
            if (!RewardBasedVideoAd.Instance.IsLoaded() && !Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
            {
                loadRewardVideo();
            }
            else
            {
                Debug.Log("loadRewardVideo");
                hascash = true;
            }
        }     
        
    }

    private void sendFullScreenAdEndEvent()
    {
        if (OnFullScreenAdShowedHandler != null)
        {
            OnFullScreenAdShowedHandler(this, null);
        }
    }

    public void remove()
    {
        // Clearing IsShowAd makes BannerViewOnAdLoaded destroy any banner that finishes loading
        // later; Google interstitials already in the list are not touched here.
        IsShowAd = false;
        FacebookAndroidInterstitialAd.Instance.Destroy();

        if (this._bannerView != null)
        {
            this._bannerView.Destroy();
            this._bannerView = null;
        }
    }

    /// <summary>
    /// Returns true when an interstitial was told to show. ignoreLevel skips the level pacing, as
    /// WaitForAds does after its spinner.
    /// </summary>
    public bool ShowAd(bool ignoreLevel=false)
    {
        if (!Singleton<GameDataManager>.getInstance().RemoveAd )
        {
            if (ignoreLevel || IsLevelShowAd())
            {
                if (!isInterADLoaded())
                {
                    Debug.Log("No InterstitialAd loaded.");
                    return false;
                }

                // WaitForAds is flagged and the closed flag cleared before Show, and the
                // two-second fallback is scheduled so the end event is raised even if no close
                // callback arrives.
                WaitForAds.Instance.OnShowingFullScreenAd();
                _sendFullScreenAdClosedEvent = false;
                Invoke("HandleFullScreenNoCallBack", 2);
                // Google interstitials come first; Facebook is used only when the list is empty,
                // and isInterADLoaded has then already found it loaded.
                if (UsefulInterstitialAdList.Count > 0)
                    UsefulInterstitialAdList[0].Show();
                else
                {
                    FacebookAndroidInterstitialAd.Instance.Show();
                }
                Gktime = DateTime.Now;
                return true;
            }
        }
        return false;
    }

    bool IsLevelShowAd()
    {
        // Levels at or below the first-show level give false and are not counted. Example with
        // first-show level 3 and interval 2: level 3 gives false, level 4 counts 1 and gives
        // false, level 5 counts 2, gives true and resets the count to 0.
        if (ShareClass.level <= Singleton<GameStrady>.getInstance().GetAdFirstShowLevel())
        {
            return false;
        }

        adShowLevelIntervalCount++;

        bool show = adShowLevelIntervalCount >= Singleton<GameStrady>.getInstance().GetAdShowLevelInterval();

        if (show)
        {
            adShowLevelIntervalCount = 0;
        }

        return show;
    }

    /// <summary>
    /// Default reward: logs the coin balance, adds the reward-video coins with the animation placed
    /// on the object named Canvas, then stores the current time as the free-hint time.
    /// </summary>
    private void rewardWatchingVideo()
    {
        //奖励前记录金币数量
        CommonUtil.FlurryAndLog(true, "CoinsBeforeRewardVideo","coins", Singleton<GameDataManager>.getInstance().GetCoins().ToString());

        CoinRecorder.single.addcoin(Singleton<GameStrady>.getInstance().GetRewardVideoCoins(),GameObject.Find("Canvas").transform, 0f);
        
        {
            // Stored as text in year-month-day hour:minute:second form, so code reading it must
            // parse the same pattern.
            string time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Singleton<GameDataManager>.getInstance().SetFreeHintShowTime(time);
            SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("wordscape_[freehint]jilisuccess");
        }
    }
}
