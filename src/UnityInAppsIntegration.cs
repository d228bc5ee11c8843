/*
 * Connects the game's two coin catalogs to Unity IAP and applies completed purchases. Start
 * records the instance in THIS, builds lookup tables from WordSacpeProduct.ALL_GOOGLE_PRODUCT, and
 * starts store initialization once, since the store controller is static and shared. Buy requests
 * from either catalog store the requested id in buyid and start a purchase. The store then calls
 * ProcessPurchase, which matches the product id first against the fixed chip list and then against
 * the catalog tables. Catalog purchases grant coins, advance the sale tier, remove ads and log
 * analytics, while chip purchases update a saved flag and grant chips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using wordScape.UI.iap;
using valnoVex;
using Model;
using TORVONO;

public class UnityInAppsIntegration : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Start; SaleDialog.Buy reaches the store through it, so a purchase made before Start
    /// runs finds it null.
    /// </summary>
    public static UnityInAppsIntegration THIS;
    // Unity IAP objects 
    private static IStoreController m_StoreController;
    /// <summary>
    /// Static, so a later instance skips reinitializing; both are set together in OnInitialized and
    /// checked together by IsInitialized.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;
    // consumable item names.
    private static string[] kProductIDConsumableArray = new string[7];
    /// <summary>
    /// Maps each catalog id to the coins granted on purchase; its keys are also every catalog id
    /// registered with the store.
    /// </summary>
    private Dictionary<string, int> wordScapeProductDictionary = new Dictionary<string, int>();
    /// <summary>
    /// Maps each catalog type to its store id, used to start a purchase by type and to recognize
    /// big-sale ids in ProcessPurchase.
    /// </summary>
    private Dictionary<WordScapeProductType, string> wordScapeProductTypeDictionary = new Dictionary<WordScapeProductType, string>();
    /// <summary>
    /// Holds only the four SaleOn ids, mapped back to their type so that a purchase can advance the
    /// regular sale tier.
    /// </summary>
    private Dictionary<string, WordScapeProductType> wordScapeSaleOnProductDictionary = new Dictionary<string, WordScapeProductType>();
    /// <summary>
    /// Order matters: BuyProductID takes a position, entry 0 is treated apart in
    /// wordFindProcessPurchase, and positions above 4 are logged as special sales. The values are
    /// the chip amounts granted.
    /// </summary>
    private List<KeyValuePair<string, int>> wordFindProductList = new List<KeyValuePair<string, int>>{
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips1new", 10),
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips3new", 35),
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips5", 75),
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips10", 165),
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips20", 465),
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips4p", 75),
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips8", 165),
        new KeyValuePair<string, int>("com.crazy.letter.wordfind.chips15p", 465)
    };

    private void Start()
    {
        THIS = this;
        InitWordScapeProduct();
        if (m_StoreController == null)
        {
            // If we haven't set up the Unity Purchasing reference
            InitializePurchasing();
        }
    }


    void InitWordScapeProduct()
    {
        WordSacpeProduct[] WordScapeProductArray = WordSacpeProduct.ALL_GOOGLE_PRODUCT;

        foreach (WordSacpeProduct product in WordScapeProductArray)
        {
            // Dictionary.Add throws ArgumentException if the catalog repeats an id or a type, so
            // each must be unique.
            wordScapeProductDictionary.Add(product.id, product.coin);
            WordScapeProductType pdtp = (WordScapeProductType)product.type;
            wordScapeProductTypeDictionary.Add(pdtp, product.id);

            if (pdtp == WordScapeProductType.SaleOn1
                || pdtp == WordScapeProductType.SaleOn2
                || pdtp == WordScapeProductType.SaleOn3
                || pdtp == WordScapeProductType.SaleOn4
                )
            {
                wordScapeSaleOnProductDictionary.Add(product.id, (WordScapeProductType)product.type);
            }
        }

    }

    /// <summary>
    /// Registers every chip and catalog id as a consumable under the same id for both the Apple and
    /// Google stores. Initialize runs asynchronously and answers through OnInitialized or
    /// OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // -- Consumable IAP start -- //
        for (int i = 0; i < wordFindProductList.Count; i++)
        {
            builder.AddProduct(wordFindProductList[i].Key, ProductType.Consumable, new IDs()
                {
                    {wordFindProductList[i].Key, AppleAppStore.Name},
                    {wordFindProductList[i].Key, GooglePlay.Name}
                }
				);
        }
        foreach (KeyValuePair<string, int> kv in wordScapeProductDictionary)
        {
            builder.AddProduct(kv.Key, ProductType.Consumable, new IDs()
                {
                    {kv.Key, AppleAppStore.Name},
                    {kv.Key, GooglePlay.Name}
                }
            );
        }

        // -- Consumable IAP end -- //
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Looks up the store id by type before the try block, so a type absent from the catalog throws
    /// KeyNotFoundException to the caller. When the store is not ready or the product is
    /// unavailable, the request only logs and nothing is bought.
    /// </summary>
    public void BuyWordScapeProductID(WordScapeProductType wordScapeProductType)
    {
        // Here buyid holds the enum value, but in BuyProductID it holds a list position;
        // ProcessPurchase logs whichever was requested last.
        buyid = (int)wordScapeProductType;
        var productId = wordScapeProductTypeDictionary[wordScapeProductType];
        try
        {
            if (IsInitialized())
            {
                WaitForAds.Instance.OnIAPing();
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    /// <summary>
    /// Static flags set elsewhere and consumed by wordFindProcessPurchase. A type of 1 is reported
    /// as "1" and then reset to 0. guan is a level number, with -1 meaning none, and is reset to -1
    /// after its event.
    /// </summary>
    public static int type = 0;
    public static int guan = -1;

    private int buyid;
    /// <summary>
    /// Same flow as BuyWordScapeProductID but by position in the chip list; an index outside 0 to 7
    /// throws ArgumentOutOfRangeException before the try block.
    /// </summary>
    public void BuyProductID(int n)
    {
        buyid = n;
        var productId = wordFindProductList[n].Key;
        try
        {
            if (IsInitialized())
            {
                WaitForAds.Instance.OnIAPing();
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    /// <summary>
    /// Restoring is supported only on Apple platforms here. Restored transactions arrive through
    /// ProcessPurchase, and the callback only reports whether the restore ran.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                }
            );
        }
        else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Only logs, so the controller stays null and later buy calls log "Not initialized".
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Scans the list in order and returns the first pair with a matching id; with no match, the
    /// out value is the default pair and the result is false.
    /// </summary>
    private bool FindWordFindProuct(string productId, out KeyValuePair<string, int> foundPair){
        foundPair = default(KeyValuePair<string, int>);
        foreach (var item in wordFindProductList)
        {
            if(item.Key.Equals(productId)){
                foundPair = item;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Applies a completed purchase. Chip ids are checked before catalog ids, and an id in neither
    /// gets no handling. Every path returns Complete, telling the store the transaction is
    /// finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("processPurchase");
        var productId = args.purchasedProduct.definition.id;
        KeyValuePair<string, int> foundPair;

        if(FindWordFindProuct(productId,out foundPair)){
            wordFindProcessPurchase(args, foundPair);
        }
        else if (wordScapeProductDictionary.ContainsKey(productId))
        {
            if (wordScapeSaleOnProductDictionary.ContainsKey(productId))
            {
                WordScapeProductType wordScapeProductType = wordScapeSaleOnProductDictionary[productId];
                // Advances to the next tier, and SaleOn4 stays at SaleOn4. The saved index is the
                // distance from SaleOn1, so if the SaleOn values are consecutive, a SaleOn2 buy
                // sets index 2 and a SaleOn4 buy keeps 3, within the four entries SaleDialog
                // indexes.
                if (wordScapeProductType < WordScapeProductType.SaleOn4)
                {
                    wordScapeProductType += 1;
                }

                GameDataManager.getInstance().SaleItemIndex = wordScapeProductType - WordScapeProductType.SaleOn1;
            }

            Debug.Log("SaleItemIndex" +GameDataManager.getInstance().SaleItemIndex);
            Debug.Log(productId);
            // First-purchase analytics, skipped once a purchase is on record.
            if(!GameDataManager.getInstance().HasInAppPurchased()){
                string achieveTime=GameDataManager.getInstance().GetFirstIn();
                DateTime dt;
                // Today's date is turned to text and back, so the span counts whole days from the
                // recorded first launch to midnight today; an unparsable record gives 0. Counts
                // above 30 are reported as 31, e.g. 45 days logs 31.
                bool isSuccess=DateTime.TryParse(achieveTime,out dt);
                string curtime=(DateTime.Now).ToShortDateString();
                TimeSpan ts=isSuccess?Convert.ToDateTime(curtime).Subtract(dt):TimeSpan.Zero;
                int day=ts.Days;
                if(day>30){
                    day=31;
                }
                Dictionary<string,string> map=new Dictionary<string, string>();
                map.Add("day",day.ToString());
                FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[firstbuy]anzhuang",map);
                // Capped the same way: more than 10 is reported as 11, and below, more than 30 as
                // 31.
                int num=GameDataManager.getInstance().GetNoHintCount();
                if(num>10){
                    num=11;
                }
                map.Clear();
                map.Add("count",num.ToString());
                FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[finstbuy]Nohints",map);
                num=GameDataManager.getInstance().GetOpenShopCount();
                if(num>30){
                    num=31;
                }
                map.Clear();
                map.Add("count",num.ToString());
                FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[finstbuy]Tosc",map);
            }

            if(!GameDataManager.getInstance().HasInAppPurchased()){
                CommonUtil.FlurryAndLog(true,"FirstPurchaseLevel","level",GameDataManager.getInstance().GetLatestLevel().ToString());
                DateTime now=DateTime.Now;
                DateTime dt;
                bool isSuccess=DateTime.TryParse(GameDataManager.getInstance().GetFirstIn(),out dt);
                // This count subtracts from the current time of day, so it can differ by one from
                // the day bucket above.
                int days=isSuccess?(now-dt).Days:0;
                CommonUtil.FlurryAndLog(true,"FirstPurchaseDay","day",days.ToString());
            }

            Debug.Log("set removead");
            // Every catalog purchase removes ads, not only the sale items.
            GameDataManager.getInstance().SetRemoveAd();
            ADManager.Instance.remove();

            if (ShareClass.scen == "Game")
            {
                FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Level]scsuccess", GameController.flurrDic);
            }

            if (ShareClass.level != -1)
            {
                // Counts the levels since the previous purchase: e.g. a buy at level 40 after one
                // at level 25 logs 15, keyed by buyid. The current level then becomes the new
                // reference.
                int dLevel = ShareClass.level - GameDataManager.getInstance().GetLastPurchaseLevel();
                GameDataManager.getInstance().SetLastPurchaseLevel(ShareClass.level);
                Dictionary<string, string> dic = new Dictionary<string, string> { { buyid.ToString(), dLevel.ToString() } };
                FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Level]sccha", dic);
            }
            {
                // Coins granted come from the catalog table, keyed by the store id.
                int inc = wordScapeProductDictionary[productId];
                CoinRecorder.single.addcoin(inc, true);
                FacebookModel.Instance.SynchronizeData();

                // speflag is set by SaleDialog.Buy; isAutoPopup picks between the "pop" and "tap"
                // labels.
                if (SaleDialog.speflag)
                {
                    string seff = "wordscape_[special]" + ShareClass.scen + "success";
                    FlurryAnalytics.Instance.LogEvent(seff);
                    CommonUtil.FlurryAndLog(true,"SpecialPurchase","type",!SaleDialog.isAutoPopup ? "tap": "pop");
                }
                else
                {
                    string sef = "wordscape_[shangc]" + ShareClass.scen + "success";
                    FlurryAnalytics.Instance.LogEvent(sef);
                    Dictionary<string, string> dic = valnoVex.CommonUtil.getDictionary("item", this.buyid.ToString());
                    FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Shangc]Totalbuysuccess", dic);
                }
                GameDataManager.getInstance().AddTotalPurchaseTime();

                // Finds the catalog entry with the purchased id to log per-item analytics; the
                // body runs once for each matching entry.
                foreach(WordSacpeProduct wordScapeProduct in WordSacpeProduct.ALL_GOOGLE_PRODUCT){
                    if(productId != wordScapeProduct.id){
                        continue;
                    }
                    
                    CommonUtil.FlurryAndLog(true, "PurchaseItem", "item", wordScapeProduct.analyticsId.ToString());

                    int abtest = GameDataManager.getInstance().GetWordScapeTestUserType();
                    if (abtest != 0) {
                        string userType = (abtest == 1) ? "Cross" : "Scapes";
                        CommonUtil.FlurryAndLog(true, string.Format("[Test][Levels][{0}][{1}]Purchase", CommonUtil.GetISOCountryCode(), userType), "item", wordScapeProduct.analyticsId.ToString());
                    }

                    abtest = GameDataManager.getInstance().GetNewLevelTestUserType();
                    if (abtest != 0 && !string.IsNullOrEmpty(GameStrady.getInstance()._strategy.new_levels.country)) {
                        string[] userTypes = new string[] {"Old", "Scapes", "New"};
                        // Maps the test group to a label: 1 gives Old, 2 gives Scapes and 3 gives
                        // New. The absolute value and modulo keep the index within 0 to 2.
                        string userType = userTypes[Math.Abs(abtest - 1) % 3];
                        CommonUtil.FlurryAndLog(true, string.Format("[NewLevels][{0}][{1}]Purchase", CommonUtil.GetISOCountryCode(), userType), "item", wordScapeProduct.analyticsId.ToString());
                    }

                    abtest = GameDataManager.getInstance().GetSpecialWordTestUserType();
                    if (abtest > 0)
                    {
                        CommonUtil.FlurryAndLog(true, string.Format("[Test][StarWords][{0}]Purchase", (abtest == 2) ? "On" : "Off"), "item", wordScapeProduct.analyticsId.ToString());
                    }

                    // Records which big-sale tier, 0 to 2, was bought by comparing against the ids
                    // registered for BigSaleOn1 to BigSaleOn3.
                    if (wordScapeProductTypeDictionary[WordScapeProductType.BigSaleOn1] == wordScapeProduct.id)
                    {
                        GameDataManager.getInstance().SetHasBuyBigSale(0);
                        CommonUtil.FlurryAndLog(true, "BigSale1");
                    }
                    else if (wordScapeProductTypeDictionary[WordScapeProductType.BigSaleOn2] == wordScapeProduct.id)
                    {
                        GameDataManager.getInstance().SetHasBuyBigSale(1);
                        CommonUtil.FlurryAndLog(true, "BigSale2");
                    }
                    else if (wordScapeProductTypeDictionary[WordScapeProductType.BigSaleOn3] == wordScapeProduct.id)
                    {
                        GameDataManager.getInstance().SetHasBuyBigSale(2);
                        CommonUtil.FlurryAndLog(true, "BigSale3");
                    }

                    // Reports the catalog price in USD, with the store id as the event name.
                    Kochava.Event K_prchsEvnt = new Kochava.Event(Kochava.EventType.Purchase)
                    {
                        price = wordScapeProduct.price,
                        currency = "USD",
                        name = wordScapeProduct.id
                    };
                    Kochava.Tracker.SendEvent(K_prchsEvnt);
                }
            }
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Saved "hsales" becomes 1 after buying the first chip product, if it is still 0; any other
    /// chip product sets it to 2 and calls AD.ad.remove(). Chips are granted last, through
    /// jinbi.single when it exists and through the static jinbi.addcoin otherwise.
    /// </summary>
    void wordFindProcessPurchase(PurchaseEventArgs args, KeyValuePair<string, int> wordFindProductPair)
    {
            if (this.wordFindProductList[0].Key == args.purchasedProduct.definition.id)
            {
                if (PlayerPrefs.GetInt("hsales") == 0)
                {
                    PlayerPrefs.SetInt("hsales", 1);
                }
            }
            else
            {
                PlayerPrefs.SetInt("hsales", 2);
                AD.ad.remove();
            }
            // Positions 5 to 7 in the chip list are logged as a special sale, with the scene and
            // the type flag.
            if (this.buyid > 4)
            {  //kind of sale  LastChanceShop IapGuide 
                Dictionary<string, string> dic = CommonUtil.getDictionary("item", this.buyid.ToString());
                dic.Add("type", (type == 1) ? "1" : "0");
                dic.Add("scene", StartControl.scen);
                if (type == 1)
                {
                    type = 0;
                }
                FlurryAnalytics.Instance.LogEventWithParameters("[SpecialSale]", dic);
            }
            else
            {						//usual
                // The level-tagged event is logged only when guan was set; the scene-tagged event
                // below is logged for every regular chip buy.
                if (guan > -1)
                {
                    Dictionary<string, string> dic = CommonUtil.getDictionary("item", this.buyid.ToString());
                    dic.Add("level", guan + "");
                    dic.Add("add", (type == 1) ? "1" : "0");
                    if (type == 1)
                    {
                        type = 0;
                    }
                    FlurryAnalytics.Instance.LogEventWithParameters("[Shangc]buysuccess", dic);
                    guan = -1;
                }
                Dictionary<string, string> dic2 = CommonUtil.getDictionary("item", this.buyid.ToString());
                dic2.Add("scene", StartControl.scen);
                FlurryAnalytics.Instance.LogEventWithParameters("[Shangc]buysuccess", dic2);
            }
            PlaySound.Psound.playsound(2);
            if (jinbi.single == null)
            {
                jinbi.addcoin(wordFindProductPair.Value);
            }
            else
            {
                jinbi.single.Setcoin(wordFindProductPair.Value);
            }

    }

    /// <summary>
    /// Only logs; no state is rolled back, and buyid keeps the failed request.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
