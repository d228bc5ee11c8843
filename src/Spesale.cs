/*
 * Shows a discounted coin-pack offer and starts its purchase. open reads the sale index and
 * ad-removal state from GameDataManager, then picks one entry of SaleOnItems. It fills the texts,
 * plays the particles and scales the panel in over the shared dialog background. buy and guan
 * scale the panel out and hide both the panel and the background. buy sets the static speflag and
 * UnityInAppsIntegration.Appcoin before asking UnityInAppsIntegration.THIS to buy the entry's
 * product id, so open must run first to store the item.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tapjoy;
using valnoVex;
using Model;
using UnityEngine.SceneManagement;
using KHD;

public class Spesale : MonoBehaviour {


    public static bool speflag = false;
    [HideInInspector]
    public bool IsShowing;
    public static Spesale Instance;
    public ParticleSystem StartParticleSystem;

    public GameObject RemoveAdGameObject;

    /// <summary>
    /// Copied from GameDataManager on each open; indices 0 to 3 are valid, and any other value
    /// throws when SaleOnItems is indexed.
    /// </summary>
    public static int SaleItemIndex;
    public Text SaleOnCoin;
    public Text OriginCoin;
    public Text SalePrice;
    private SaleOnItem _saleOnItem;
    void Start()
    {
        Instance = this;
    }
    public struct SaleOnItem
    {
        public int SaleOnCoin;
        public int OriginCoin;
        public int BuyId;
        public float Price;
    }

    /// <summary>
    /// Each sale shows twice the original coins; for example, index 2 shows 5000 against 2500 for
    /// 9.99.
    /// </summary>
    public static SaleOnItem[] SaleOnItems = new SaleOnItem[]
    {
     new SaleOnItem(){SaleOnCoin =1000,OriginCoin = 500,Price = 1.99f,BuyId = UnityInAppsIntegration.SaleOnItem1},
     new SaleOnItem(){SaleOnCoin =2500,OriginCoin = 1250,Price = 4.99f,BuyId = UnityInAppsIntegration.SaleOnItem2},
     new SaleOnItem(){SaleOnCoin =5000,OriginCoin = 2500,Price = 9.99f,BuyId = UnityInAppsIntegration.SaleOnItem3},
     new SaleOnItem(){SaleOnCoin =10000,OriginCoin = 5000,Price = 19.99f,BuyId = UnityInAppsIntegration.SaleOnItem4},
    };
    public void buy()
    {
        speflag = true;
        UnityInAppsIntegration.Appcoin = _saleOnItem.SaleOnCoin;
        SoundManager.Instance.playsound(0);
        UnityInAppsIntegration.THIS.BuyWordScapeProductID(_saleOnItem.BuyId);
        transform.DOScale(0f, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            ShareClass.dialogBackground.SetActive(false);
        });
    }
    public void guan()
    {
        IsShowing = false;
        SoundManager.Instance.playsound(0);
        transform.DOScale(0f, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            ShareClass.dialogBackground.SetActive(false);
        });
        // The particles stop at once, while the panel keeps scaling out for 0.3 seconds.
        StartParticleSystem.Stop();
    }
    public void open()
    {

        IsShowing = true;
        SaleItemIndex = Singleton<GameDataManager>.getInstance().SaleItemIndex;
        RemoveAdGameObject.SetActive(!Singleton<GameDataManager>.getInstance().RemoveAd);
        _saleOnItem = SaleOnItems[SaleItemIndex];
        SaleOnCoin.text = _saleOnItem.SaleOnCoin.ToString();
        OriginCoin.text = _saleOnItem.OriginCoin.ToString();
        SalePrice.text = "$ " + _saleOnItem.Price;
        StartParticleSystem.Play();
        SoundManager.Instance.playsound(0);
        ShareClass.dialogBackground.SetActive(true);
        gameObject.SetActive(true);
        transform.DOScale(1f, 0.3f);
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("wordscape_[special]"+ShareClass.scen);
    }
}
