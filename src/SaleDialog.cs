/*
 * Shows a timed sale offer and the dialog that sells it. Special runs on a badge object: on Awake
 * and whenever the app regains focus, it asks GetLeftTime for the seconds left in the current sale
 * window. At zero it hides itself; otherwise it runs a countdown coroutine that hides it when time
 * runs out. Tapping the badge creates a SaleDialog, which picks a big-sale tier or a regular tier
 * from saved state, fills texts and language-specific sprites, and scales in. Buy starts the store
 * purchase, and the static speflag and isAutoPopup are read later by the purchase handler to label
 * analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using wordScape.UI.dialog;
using Model;
using valnoVex;
using TORVONO;

public class SaleDialog : Dialog
{
    /// <summary>
    /// Set when a purchase is started from Buy; the store's purchase handler reads it to log the
    /// purchase as a special-offer buy instead of a shop buy.
    /// </summary>
    public static bool speflag = false;

    /// <summary>
    /// One offer tier: the coins granted, the coins shown for comparison, the store product to buy
    /// and the displayed price.
    /// </summary>
    public struct SaleOnItem
    {
        public int SaleOnCoin;
        public int OriginCoin;
        public WordScapeProductType BuyId;
        public float Price;
    }

    /// <summary>
    /// Called from the close animation's completion, just before the dialog object is destroyed;
    /// Buy does not call it.
    /// </summary>
    public System.Action closeAction;

    public Transform Content;

    /// <summary>
    /// Reset to false on every Show; the purchase handler reports it as "pop" when true and "tap"
    /// otherwise.
    /// </summary>
    public static bool isAutoPopup = false;

    public ParticleSystem StartParticleSystem;

    public Text SaleOnCoin;

    public Text OriginCoin;

    public Text SalePrice;

    public GameObject RemoveAdGameObject;
    [SerializeField]
    public Image saleSmallCircleTipImage;

    public Sprite enMoreImage;

    public Sprite deMoreImage;

    /// <summary>
    /// Indexed 0 to 2 for BigSaleOn1 to BigSaleOn3 through the lookup in Show, so each language
    /// needs three sprites.
    /// </summary>
    public Sprite[] enBigSaleImage = new Sprite[3];

    public Sprite[] deBigSaleImage = new Sprite[3];

    /// <summary>
    /// Regular tiers, indexed by the saved SaleItemIndex, which the purchase handler advances after
    /// each sale buy and GetLeftTime resets to 0. Each tier grants double its OriginCoin, e.g. 1000
    /// shown against 500 for 1.99.
    /// </summary>
    static private SaleOnItem[] SaleOnItems = new SaleOnItem[4]
			{
				new SaleOnItem
				{
				SaleOnCoin=1000,
				OriginCoin=500,
				Price=1.99f,
				BuyId=WordScapeProductType.SaleOn1
				},
				new SaleOnItem
				{
				SaleOnCoin=2500,
				OriginCoin=1250,
				Price=4.99f,
				BuyId=WordScapeProductType.SaleOn2
				}
				, new SaleOnItem
				{
				SaleOnCoin=5000,
				OriginCoin=2500,
				Price=9.99f,
				BuyId=WordScapeProductType.SaleOn3
				}
				, new SaleOnItem
				{
				SaleOnCoin=10000,
				OriginCoin=5000,
				Price=19.99f,
				BuyId=WordScapeProductType.SaleOn4
				}
			};

    /// <summary>
    /// Big-sale tiers, selected by an index 0 to 2 from the strategy; all three show 500 original
    /// coins and a 1.99 price.
    /// </summary>
    static private SaleOnItem[] BigSaleOnItems = new SaleOnItem[3]
			{
				new SaleOnItem
				{
				SaleOnCoin=3000,
				OriginCoin=500,
				Price=1.99f,
				BuyId=WordScapeProductType.BigSaleOn1
				},
				new SaleOnItem
				{
				SaleOnCoin=6500,
				OriginCoin=500,
				Price=1.99f,
				BuyId=WordScapeProductType.BigSaleOn2
				}
				, new SaleOnItem
				{
				SaleOnCoin=18750,
				OriginCoin=500,
				Price=1.99f,
				BuyId=WordScapeProductType.BigSaleOn3
				}

			};

    private SaleOnItem _saleOnItem;

    /// <summary>
    /// The first dialog shown while none is recorded; Close clears it only if it is that same
    /// dialog.
    /// </summary>
    private static SaleDialog showing;

    /// <summary>
    /// Runs the callback given to Show(Action) and marks the purchase as special. It then starts
    /// the store purchase for the tier fixed in Show, shrinks the content over 0.25 s and destroys
    /// the dialog without running closeAction.
    /// </summary>
    public void Buy()
    {
        if (_buyAction != null)
        {
            _buyAction();
        }
        speflag = true;
        SoundManager.Instance.playsound(0);
        UnityInAppsIntegration.THIS.BuyWordScapeProductID(_saleOnItem.BuyId);
        Content.DOScale(0, 0.25f).OnComplete(()=>
            {
                GameObject.Destroy(gameObject);
            });

    }

    System.Action _buyAction;

    /// <summary>
    /// Stops the particles and clears the static record at once, while the shrink runs; closeAction
    /// fires only after the 0.25 s tween completes, right before destruction.
    /// </summary>
    public override void Close()
    {
        base.Close();
        SoundManager.Instance.playsound(0);
        StartParticleSystem.Stop();
        Content.DOScale(0, 0.25f).OnComplete(()=>
            {
                if (closeAction != null)
                {
                    closeAction();
                }
                GameObject.Destroy(gameObject);
            });
        if (showing == this)
            showing = null;
    }

    public void Show(System.Action buyAction)
    {
        _buyAction = buyAction;
        Show();
    }

    /// <summary>
    /// Example: a big-sale index of 1 returns the 6500-coin tier. A value of -1, or any value
    /// outside 0 to 2, falls back to SaleOnItems at SaleItemIndex, which must be 0 to 3.
    /// </summary>
    public static SaleOnItem GetCurrentSaleOnItem()
    {
        var bigSaleIndex = GameStrady.getInstance().ShowBigSale();
        if (bigSaleIndex >= 0 && bigSaleIndex < 3)
        {

            return BigSaleOnItems[bigSaleIndex];
        }
        else
        {
            return SaleOnItems[GameDataManager.getInstance().SaleItemIndex];
        }
    }

    public override void Show()
    {
        base.Show();
        isAutoPopup = false;
        // The tier is read once here, so the dialog keeps the tier it opened with even if saved
        // state changes before Buy.
        _saleOnItem = GetCurrentSaleOnItem();

        LanguageType languageType = GameDataManager.getInstance().languageType;

        var wordScapeBigSaleTypeDictionary = new Dictionary<WordScapeProductType, int> 
        { {WordScapeProductType.BigSaleOn1, 0}, {WordScapeProductType.BigSaleOn2,1}, {WordScapeProductType.BigSaleOn3,2} };

        // Big-sale tiers use a per-tier badge sprite and regular tiers use one shared sprite;
        // German uses the de sprites and every other language the en ones.
        if (_saleOnItem.BuyId == WordScapeProductType.BigSaleOn1
            || _saleOnItem.BuyId == WordScapeProductType.BigSaleOn2
            || _saleOnItem.BuyId == WordScapeProductType.BigSaleOn3)
        {
            if (languageType == LanguageType.DE)
            {
                saleSmallCircleTipImage.sprite = deBigSaleImage[wordScapeBigSaleTypeDictionary[_saleOnItem.BuyId]];
            }
            else
            {
                saleSmallCircleTipImage.sprite = enBigSaleImage[wordScapeBigSaleTypeDictionary[_saleOnItem.BuyId]];

            }
        }
        else if (languageType == LanguageType.DE)
        {
            saleSmallCircleTipImage.sprite = deMoreImage;
        }
        else
        {
            saleSmallCircleTipImage.sprite = enMoreImage;
        }

        // The remove-ads badge shows only while ads have not been removed.
        RemoveAdGameObject.SetActive(false==GameDataManager.getInstance().RemoveAd);

        SaleOnCoin.text = _saleOnItem.SaleOnCoin.ToString();
        OriginCoin.text = _saleOnItem.OriginCoin.ToString();
        SalePrice.text = "$ " + _saleOnItem.Price;
        StartParticleSystem.Play();
        SoundManager.Instance.playsound(0);
        gameObject.SetActive(true);

        // Scales the content up to 1 with an overshoot ease; Close and Buy scale it back to 0.
        Content.DOScale(1, 0.25f).SetEase(Ease.OutBack);
        FlurryAnalytics.Instance.LogEvent("wordscape_[special]"+ShareClass.scen);
        if (showing == null)
            showing = this;
    }

    /// <summary>
    /// Hides the base class's static of the same name, so callers going through SaleDialog get this
    /// type's record.
    /// </summary>
    public static new SaleDialog GetShowingDialog()
    {
        return showing;
    }
}

/// <summary>
/// Countdown badge for the sale window; the static single points at the last instance to wake.
/// </summary>
public class Special : MonoBehaviour
{
    public static Special single;

    public Text timeText;

    public Transform Imagetran;

    public GameObject lizi;

    public SaleDialog saleDialogPrefab;
    public Transform parentForSaleDialog;

    private Coroutine countingCoroutine;

    /// <summary>
    /// Pulse targets that the badge image alternates between once per second in timerun.
    /// </summary>
    Vector3 vec = new Vector3(1.05f, 1.05f, 1f);
    Vector3 vec1 = new Vector3(0.95f, 0.95f, 1f);

    void Awake()
    {
        single = this;
		isSpecial();
    }

    /// <summary>
    /// Recomputes on regaining focus because the window is measured against the wall clock, which
    /// kept running while the app was away.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (focus)
            isSpecial();
    }

    /// <summary>
    /// Returns the seconds left in the sale window, or 0 when no sale applies. A nonzero value from
    /// BillingDialog.timeSecond is returned as is. Only at 0 is the 900 s window checked against
    /// the saved start time, which is seeded with the current time on the first call.
    /// </summary>
    public static int GetLeftTime()
    {
        string lastSaleTime = GameDataManager.getInstance().GetLastSalesOnTime();
        if (string.IsNullOrEmpty(lastSaleTime))
        {
            lastSaleTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            GameDataManager.getInstance().SetLastSalesOnTime(lastSaleTime);
        }
        int left = BillingDialog.timeSecond();

        {
            if (left == 0)
            {
                var last = Convert.ToDateTime(lastSaleTime);
                TimeSpan span = DateTime.Now - last;
                // Example: a window started 300 s ago leaves 600 s.
                if (span.TotalSeconds < 900)
                {
                    left = 900 - (int)span.TotalSeconds;

                }
                else
                {
                    // Past the window, a new one opens only when three things hold: coins are
                    // below 120, the saved start plus four hours falls on a different day than
                    // today, and the date 15 minutes from now differs from the saved sale date.
                    var lastAdd4 = last.AddHours(4);

                    var now = DateTime.Now.AddMinutes(15);

                    {

                        string saleDateText = GameDataManager.getInstance().GetSaleDate();

                        var saleDate = Convert.ToDateTime(saleDateText).Date;

                        // With 120 or more coins neither branch below runs, and left stays 0.
                        if (GameDataManager.getInstance().GetCoins() < 120)
                        if (lastAdd4.Date != DateTime.Now.Date
                            && now.Date != saleDate
                        )
                        {
                            // A new window records now as its start and resets the regular tier to
                            // the first one.
                            left = 900;
                            lastSaleTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            GameDataManager.getInstance().SetLastSalesOnTime(lastSaleTime);
                            GameDataManager.getInstance().SaleItemIndex = 0;                      
                        }
                        else
                        {
                            left = 0;
                        }

                    }

                }
            }
        }

        return left;
    }

    /// <summary>
    /// Stops any running countdown first, so repeated focus events never run two timers on the same
    /// text.
    /// </summary>
    public void Show(int time)
    {
        gameObject.SetActive(true);
        timeText.gameObject.SetActive(true);
        if (countingCoroutine != null)
        {
            StopCoroutine(countingCoroutine);
        }
        countingCoroutine = StartCoroutine(timerun(time));
    }

    /// <summary>
    /// Creates a fresh dialog under the parent, keeping its local layout; no buy callback is
    /// passed, so Buy skips it.
    /// </summary>
    public void OnBtnClick()
    {
        var saleDialogObject = GameObject.Instantiate(saleDialogPrefab.gameObject, parentForSaleDialog, false);
        var saleDialog=saleDialogObject.GetComponent<SaleDialog>();
        saleDialog.Show();
       
    }

    public void isSpecial()
    {

        int left = GetLeftTime();
        if (left == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Show(left);
        }
    }

    /// <summary>
    /// Each pass takes one second: two 0.5 s halves pulse the image up and then down, and the count
    /// drops by one. Example: 3725 shows 1:02:05. When the count reaches 0 the badge hides.
    /// </summary>
    IEnumerator timerun(int time)
    {
        while (time > 0)
        {
            int h = time / 3600;
            int v = time % 3600;
            int m = v / 60;
            int s = v % 60;
            timeText.text = h.ToString() + ":" + m.ToString("00") + ":" + s.ToString("00");
            time--;
            Imagetran.DOScale(vec, 0.5f);
            yield return new WaitForSeconds(0.5f);
            Imagetran.DOScale(vec1, 0.5f);
            yield return new WaitForSeconds(0.5f);
        }


        gameObject.SetActive(false);
    }
}
