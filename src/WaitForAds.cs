/*
 * Shows a loading spinner overlay and, when it ends, asks ADManager for an interstitial with level
 * pacing skipped. Returning to the app after a pause starts the overlay unless the pause came from
 * a full-screen ad or a purchase flow, which set the static AdShowing and IAPing flags beforehand.
 * OnAdShow tells listeners when the overlay starts and ends.
 */
using UnityEngine;
using DG.Tweening;
using valnoVex;
using Model;
using System;

public class EventArgAd : EventArgs
{
    public bool adStart;
}
public class WaitForAds : MonoBehaviour
{
    public float waitTime = 2f;
    public static bool AdShowing =false;

    public static bool IAPing = false;

    private bool isPaused = false;
    private GameObject _loading;

    private GameObject _background;

    public static WaitForAds Instance;

    public bool IsLoadingProgressShow=false;

    public EventHandler<EventArgAd> OnAdShow;

    void Awake()
    {
        // Every Awake overwrites Instance, so the latest copy wins.
        Instance = this;

    }

    // Use this for initialization
    void Start()
    {
        // Needs child objects named bg and WaitAdLoading.
        _background = this.transform.Find("bg").gameObject;
        _loading = this.transform.Find("WaitAdLoading").gameObject;
    }

    public void Show()
    {
        IsLoadingProgressShow = true;
        if (OnAdShow!=null)
        {
            Debug.Log("event send");
            OnAdShow(this, new EventArgAd() { adStart = true });
        }
        this.transform.SetAsLastSibling();
        // random lies between 0.5 and 1.5 and scales both angle and time; with waitTime 2 and
        // random 0.75 the spinner turns 540 degrees over 1.5 seconds.
        float random = UnityEngine.Random.value + 0.5f;
        _loading.SetActive(true);
        _background.SetActive(true);
        _loading.transform.DOLocalRotate(new Vector3(0, 0, 360 * waitTime * random), waitTime * random, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(WaitComplete);
    }

    void WaitComplete()
    {
        IsLoadingProgressShow = false;
        if (OnAdShow != null)
        {       
            OnAdShow(this, new EventArgAd() { adStart = false });
        }
        _loading.SetActive(false);
        _background.SetActive(false);
        // Storing ShowAd's result means the focus loss caused by a shown ad is ignored on return,
        // while a failed show leaves the flag false.
        AdShowing = SingletonMono<ADManager>.Instance.ShowAd(true);
    }

    public void OnShowingFullScreenAd()
    {
        AdShowing = true;
    }

    public void OnIAPing()
    {
        IAPing = true;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (isPaused)
        {
            // Coming back to the app after a pause shows an interstitial, except when the pause
            // came from our own full-screen ad or a purchase flow, or the overlay still runs;
            // each flag is used up by one return.
            if (hasFocus && !Singleton<GameDataManager>.getInstance().RemoveAd)
            {
                if (AdShowing)
                {
                    AdShowing = false;
                }else if (IAPing)
                {
                    IAPing = false;
                }else if (!IsLoadingProgressShow)
                {
                    Show();
                }                
            }
        }
        // Losing focus counts as a pause too, so the next return of focus is handled even without
        // a pause event.
        isPaused = !hasFocus;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
    }
}
