/*
 * These tests start a fresh player, drive the home and game screens through the GameTest helpers,
 * and check coins, saved state and the device log lines for the wheels, the shop, the sale, video
 * rewards and ads. Start can replace one strategy item in both user groups of the shipped
 * cross_config.json and save the result in the save folder before Boot, so a test can fix a
 * wheel's odds or prizes. The store answers every purchase unpaid, so coins or ad removal arrive
 * only when a test calls Pay. The coin assertions take 500 as a fresh player's balance.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Model;
using UnityEngine;
using UnityEngine.Purchasing;
using wordScape.UI;
using wordScape.UI.dialog;
using Xunit;

/// <summary>
/// J17-J22: word-cross coins from the start: the daily wheel, the paid wheel, the shop, the sale
/// pop-up, coins for a video, ads and the remove-ads offer. Purchases are answered unpaid; a test
/// pays only by its own call to the store listener's ProcessPurchase.
/// </summary>
public class WordCrossCoinsTests : GameTest
{
    /// <summary>Starts offline with the shipped config, or with a strategy item of both user groups replaced
    /// (as a cached server config would).</summary>
    void Start(string item = null, string json = null)
    {
        // With no item, the shipped config is used as it is and nothing is written.
        if (item != null)
        {
            // The shipped file is read, not the save, so each replacement starts from shipped
            // values and edits exactly one item.
            var config = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "wordScape/Config/cross_config.json")));
            // Both groups get the same item, so the outcome does not depend on which group the
            // player is placed in.
            foreach (var user in new[] { "pay_user", "nopay_user" })
                config["strategy"][user][item] = JsonNode.Parse(json);
            // This must be written before Boot so the game finds it as its saved config when it
            // starts.
            File.WriteAllText(Path.Combine(SaveFolder, "cross_config"), config.ToJsonString());
        }
        Boot();
        // 120 frames give the home screen and its opening dialogs time to appear before the test
        // acts.
        Run("frames 120");
    }

    /// <summary>
    /// Price 30 with a single 20-coin item at prob 1 fixes the paid wheel's prize. As the tests
    /// below show, probWithVideo 1 offers the wheel when the shop is closed in a level, and 0
    /// offers coins for a video instead. Only whole numbers are passed, so the culture's decimal
    /// separator never reaches the JSON.
    /// </summary>
    void StartWithSpin(double probWithVideo) =>
        Start("spin_reward", "{\"price\":30,\"prob_with_video\":" + probWithVideo + ",\"items\":[{\"type\":\"coin\",\"num\":20,\"prob\":1}]}");

    /// <summary>
    /// Gives a restarted game the same 120 frames that Start gives a fresh one, so the home's
    /// checks run again.
    /// </summary>
    void Relaunch() => Run("frames 120");

    /// <summary>Runs body with the phone's region set to culture, then puts the test's own back.</summary>
    static void InCulture(string culture, Action body)
    {
        // The culture is saved and restored in finally, so a failed assertion inside body cannot
        // leave later tests in another region.
        var saved = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(culture);
        try { body(); }
        finally { System.Globalization.CultureInfo.CurrentCulture = saved; }
    }

    /// <summary>Level 2 (free coins start past level 1); its fill-letter tutorial left open.</summary>
    void PlayLevelTwo() => Run("call StartController.OnLevelTestButtonClick 1", "call StartController.play", "frames 120");

    /// <summary>
    /// Wraps the id in a consumable Product and calls the store listener directly. In these tests
    /// this is the only way a purchase pays.
    /// </summary>
    static void Pay(string productId) =>
        UnityInAppsIntegration.THIS.ProcessPurchase(new PurchaseEventArgs(new Product(productId, ProductType.Consumable)));


    /// <summary>
    /// Searches every recorded device line, so it becomes true once any interstitial has been shown
    /// during the test and stays true.
    /// </summary>
    static bool InterstitialShown => UnityEngine.Device.Lines.Any(l => l.StartsWith("ads: interstitial") && l.EndsWith(" show"));

    [Fact]
    public void J17_DailyWheelTurnsToAConfiguredRewardAndTheConfirmAddsIt()
    {
        Start();
        var wheel = Find<MultiplyWheel>();
        // Show type 0 with the price hidden is the free daily wheel shown on the first start.
        Assert.True(wheel.ShowTypeGameObjects[0].activeSelf && !wheel.PriceItem.activeSelf);   // type 0: no price
        Assert.Contains("Canvas/MultiplyWheel(Clone)/wheelRewardLayout/", Run("show"));

        // 600 frames let the spin finish and the reward confirmation open.
        Run("call MultiplyWheel.OnStartClick", "frames 600");
        var confirm = Find<RewardConfirmDialog>();
        int count = confirm._reward.count;
        // The coin reward view has scale one only when the prize is coins. Any other prize is
        // treated as minutes of hint sale.
        bool coins = confirm.CoinReward.transform.localScale == Vector3.one;   // else hint-sale minutes
        // Any of these eight kind-and-amount pairs passes, because the shipped daily table is
        // random.
        Assert.Contains((coins ? "coin" : "time", count),
            new[] { ("coin", 25), ("coin", 50), ("time", 30), ("coin", 75), ("time", 60), ("coin", 100), ("time", 120), ("coin", 150) });
        Assert.DoesNotContain("wheelRewardLayout", Run("show"));                 // the wheel closed with its items

        // For coins, a 50 prize must give 550. For a time prize, the hint sale must end between
        // count - 1 and count minutes from now, which allows for the frames already run.
        Run("call RewardConfirmDialog.OnButtonClick", "frames 120");
        if (coins)
            Assert.Equal(500 + count, CoinRecorder.coin);
        else
            Assert.InRange((GameDataManager.getInstance().GetHintSaleEndTime() - DateTime.Now).TotalMinutes, count - 1, count);
        Assert.Empty(DialogManager.Instance.Dialogs);
    }

    [Fact]
    public void DailyWheelComesOncePerCalendarDayAndNotForADateAhead()
    {
        // A single 25-coin prize at prob 1 makes the prize certain, so the total at the end can be
        // checked exactly.
        Start("daily_reward", "[{\"type\":\"coin\",\"num\":25,\"prob\":1}]");
        // Closing the wheel without spinning still uses up today's wheel.
        Run("call MultiplyWheel.CancelClose", "frames 30");
        Restart();
        Relaunch();
        Assert.Null(Find<MultiplyWheel>());                                      // the same day

        // The saved date is one day ahead, in the short-date format. A later date must not bring
        // the wheel back.
        PlayerPrefs.SetString("daily_reward_time", DateTime.Now.AddDays(1).ToShortDateString());
        Restart();
        Relaunch();
        Assert.Null(Find<MultiplyWheel>());                                      // a clock set back

        // Yesterday's date makes the wheel due again.
        PlayerPrefs.SetString("daily_reward_time", DateTime.Now.AddDays(-1).ToShortDateString());
        // Coins are set to 20 so the final total shows exactly the 25-coin prize.
        GameDataManager.getInstance().SetCoins(20);
        Restart();
        Relaunch();
        // After the wheel opens, the stored date is rewritten in the fixed yyyy-MM-dd form,
        // whatever form it had before.
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("daily_reward_time"));
        Run("call MultiplyWheel.OnStartClick", "frames 600", "call RewardConfirmDialog.OnButtonClick", "frames 120");
        // 20 + 25 = 45.
        Assert.Equal(45, CoinRecorder.coin);                                     // still under 120: the home's sale timer checks
        Assert.Empty(DialogManager.Instance.Dialogs);
    }

    [Fact]
    public void DailyWheelAndFirstLaunchDatesReadTheSameAfterTheRegionChanges()
    {
        InCulture("de-DE", () =>
        {
            // The first launch runs under de-DE, so dates saved by the game then are written in
            // German form.
            Start();
            Run("call MultiplyWheel.CancelClose", "frames 30");
            // The region changes before the restart, so the saved dates are read under en-US.
            // InCulture still restores the test's original culture afterwards.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Restart();
            Relaunch();
        });
        // Any engine error from reading the German dates would fail the test here, before the
        // wheel check.
        Assert.Empty(Engine.Errors);
        Assert.Null(Find<MultiplyWheel>());                                      // still the same day
    }

    [Fact]
    public void J18_ClosingTheShopInALevelOffersThePaidWheelWhosePrizeReachesTheGame()
    {
        // StartWithSpin(1) makes closing the shop offer the paid wheel every time.
        StartWithSpin(1);
        PlayLevelTwo();
        // The shop is opened and closed inside level 2 so the game offers the wheel.
        Run("call BillingDialog!.shangcbtn", "frames 30", "call BillingDialog.back", "frames 30");
        var wheel = Find<MultiplyWheel>();
        // Show type 1 is the priced wheel, the counterpart of type 0 in J17.
        Assert.True(wheel.ShowTypeGameObjects[1].activeSelf);
        Assert.Contains("Canvas/MultiplyWheel(Clone)/PriceItem: 30", Run("show"));

        // A tap on the spin button takes the configured price at once: 500 - 30 = 470.
        Run("press spinBtn", "release", "frames 30");
        Assert.Equal(470, CoinRecorder.coin);
        // The prize of 20 coins is paid only after the confirmation: 470 + 20 = 490. The saved
        // balance must match the shown counter.
        Run("frames 600", "call RewardConfirmDialog.OnButtonClick", "frames 120");
        Assert.Equal(490, CoinRecorder.coin);                                     // the prize: 20 coins
        Assert.Equal(490, GameDataManager.getInstance().GetCoins());
        Assert.Null(Find<MultiplyWheel>());
    }

    [Fact]
    public void WheelTappedWithTooFewCoinsOpensTheShopWhoseCloseOffersNothingMore()
    {
        StartWithSpin(1);
        // 20 coins is below the wheel's price of 30.
        GameDataManager.getInstance().SetCoins(20);
        PlayLevelTwo();
        // The spin tap with too few coins opens the shop again instead of spinning.
        Run("call BillingDialog!.shangcbtn", "frames 30", "call BillingDialog.back", "frames 30", "press spinBtn", "release", "frames 30");
        Assert.True(BillingDialog.single.IsShowing());
        Assert.Equal(20, CoinRecorder.coin);
        Assert.True(Find<MultiplyWheel>().spinBtn.interactable);                   // no spin

        // Closing this second shop must offer neither a second wheel, looked up as index 1, nor
        // coins for a video.
        Run("call BillingDialog.back", "frames 60");
        Assert.Null(Find<MultiplyWheel>(1));
        Assert.Null(Find<Freepanl>());
    }

    [Fact]
    public void ClosingTheShopWithoutAWheelOffersCoinsForAVideo()
    {
        // With prob_with_video 0 the wheel is never offered, so the video coin panel appears
        // instead.
        StartWithSpin(0);
        PlayLevelTwo();
        // Standard error is captured to check for the tween warning and restored in finally even
        // if Run throws.
        var log = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(log);
        try { Run("call BillingDialog!.shangcbtn", "frames 30", "call BillingDialog.back", "frames 30"); }
        finally { Console.SetError(stderr); }
        Assert.DoesNotContain("tween was killed", log.ToString());               // the panel's opening scale runs
        var offer = Run("show");
        Assert.Null(Find<MultiplyWheel>());
        Assert.Contains("GameController/zhepanl/Freepanl(Clone)/RewardCoinsText: 25", offer);

        // Taking the video offer pays 25 coins: 500 + 25 = 525. The panel then closes.
        Run("call Freepanl.jili", "frames 60");
        Assert.Equal(525, CoinRecorder.coin);
        Assert.Null(Find<Freepanl>());
    }

    [Fact]
    public void J19_ShopBuysUnpaidAndAPaidPurchaseGivesCoinsRemovesAdsAndMovesTheSaleOn()
    {
        Start();
        var shop = Run("call BillingDialog!.shangcbtn", "frames 30", "show");
        // The shop's sale item shows 1000 coins before any paid purchase.
        Assert.Contains("BillingDialog/SaleOnCoin: 1000", shop);
        // buyAction 2 requests the product ending in tie3. The store answers unpaid, so coins and
        // ads stay as they were.
        Run("call BillingDialog.buyAction 2", "frames 30");
        Assert.Contains("billing: purchase com.crazy.letter.wordfind.tie3 answered unpaid", UnityEngine.Device.Lines);
        Assert.Equal(500, CoinRecorder.coin);
        Assert.False(GameDataManager.getInstance().RemoveAd);

        // Paying tie3 adds 750 coins (500 to 1250), removes ads and destroys the banner.
        Pay("com.crazy.letter.wordfind.tie3");
        Assert.Equal(1250, CoinRecorder.coin);
        Assert.True(GameDataManager.getInstance().RemoveAd);
        Assert.Contains(UnityEngine.Device.Lines, l => l.StartsWith("ads: banner") && l.EndsWith("destroy"));

        // The sale item requests the product ending in tie2s, again unpaid until paid.
        Run("call BillingDialog!.Show", "frames 30", "call BillingDialog.OnSaleItemClick", "frames 30");
        Assert.Contains("billing: purchase com.crazy.letter.wordfind.tie2s answered unpaid", UnityEngine.Device.Lines);
        // The sale pays its shown 1000 coins: 1250 + 1000 = 2250. The shop then shows a larger
        // sale of 2500.
        Pay("com.crazy.letter.wordfind.tie2s");
        Assert.Equal(2250, CoinRecorder.coin);
        Assert.Contains("BillingDialog/SaleOnCoin: 2500", Run("call BillingDialog!.shangcbtn", "frames 30", "show"));
    }

    [Fact]
    public void FirstPurchaseGivesItsCoinsWhenTheFirstLaunchDateWasWrittenInAnotherRegionsFormat()
    {
        // The first-launch date is stored in day-first form and then read under en-US month-first
        // rules.
        InCulture("en-US", () =>
        {
            Start();
            PlayerPrefs.SetString(PlayPrefConstant.KEY_FIRST_IN, "28.11.2026");   // first launched with German dates
            // The purchase must still pay 750 coins and remove ads, so the first-purchase logic
            // has to read that date.
            Run("call BillingDialog!.shangcbtn", "frames 30", "call BillingDialog.buyAction 2", "frames 30");
            Pay("com.crazy.letter.wordfind.tie3");
            Assert.Equal(1250, CoinRecorder.coin);
            Assert.True(GameDataManager.getInstance().RemoveAd);
        });
    }

    [Fact]
    public void J20_SaleShowsOnTheHomeDuringTheTimedSaleAndInAGameAfterIt()
    {
        Start();                                                                 // the first check starts the timed sale
        // The sale is not shown on the first launch, but it appears after one restart with its
        // price.
        Assert.Null(SaleDialog.GetShowingDialog());                              // not on the first launch
        Restart();
        Relaunch();
        Assert.Contains("saleDialogPrefab(Clone)/SalePrice: $ 1.99", Run("show"));
        Run("call SaleDialog.Close", "frames 30");
        Assert.Null(SaleDialog.GetShowingDialog());

        // Both the shop show time and the last sale time are set two hours back, ending the timed
        // sale.
        string past = DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss");
        PlayerPrefs.SetString("shop_show_time", past);                           // the sale ended an hour ago
        PlayerPrefs.SetString("last_sale_on_time", past);
        // The sale date is set 12 hours ahead in the culture's default DateTime format.
        PlayerPrefs.SetString("sale_date", DateTime.Now.AddHours(12).ToString());
        // After the timed sale, the first level of the run shows the sale dialog and not the
        // Special offer.
        Run("call StartController.play", "frames 120");
        Assert.False(Find<Special>() != null);
        Assert.NotNull(SaleDialog.GetShowingDialog());                           // the first level of this run
        // Buy requests the tie2s product, and because it is answered unpaid, coins stay at 500.
        Run("call SaleDialog.Buy", "frames 30");
        Assert.Contains("billing: purchase com.crazy.letter.wordfind.tie2s answered unpaid", UnityEngine.Device.Lines);
        Assert.Equal(500, CoinRecorder.coin);
    }

    [Fact]
    public void J21_VideoButtonPaysTheConfiguredCoinsThenWaitsItsCooldown()
    {
        Start();
        PlayLevelTwo();
        var button = Find<UIRewardVideo>();
        // The video button starts enabled for a fresh player in level 2.
        Assert.True(button.Btn.interactable);
        Run("press Btn", "release", "frames 60");
        Assert.Contains("ads: rewarded video ca-app-pub-0000000000000000/0000000005 show", UnityEngine.Device.Lines);
        // The video pays 25 coins, after which the button is disabled.
        Assert.Equal(525, CoinRecorder.coin);
        Assert.False(button.Btn.interactable);
        // The cooldown text must read between 01:00 and 02:59.
        Assert.Matches("UIRewardVideo/LeftTimeText: 0[12]:[0-5][0-9]", Run("show"));
    }

    [Fact]
    public void J22_InterstitialFollowsEverySecondLevelAndTheFirstOneOffersRemovingAds()
    {
        Start();
        // The test button with 4 opens level 5. The rating dialog that appears there is declined.
        Run("call StartController.OnLevelTestButtonClick 4", "call StartController.play", "frames 120", "call LikeAppDialog.OnNoClick", "frames 30");
        // These are the wheel indices of level 5's letters. The Spell calls below find every word
        // of the level.
        const int T = 0, N = 1, A = 2, L = 3, P = 4;                            // level 5 TNALP
        Spell(P, L, A, N, T); Spell(P, A, N, T); Spell(A, N, T); Spell(T, A, P);
        Run("frames 240");
        Assert.False(InterstitialShown);                                         // level 5: one level past after_level 2
        // Level 6 is the second level after level 4, where ads begin.
        Run("call GameController.next", "frames 120");
        const int E = 0, S = 1, U = 2, O = 3, M = 4;                            // level 6 ESUOM
        Spell(M, O, U, S, E);
        // Spelling MOUSE opens the word-definition tutorial, which is closed before the other
        // words are spelled.
        Run("call WordDefinationTutorialDialog.Close", "frames 30");
        Spell(M, U, S, E); Spell(U, S, E); Spell(E, M, U); Spell(S, U, E);
        Run("frames 240");
        Assert.True(InterstitialShown);
        // The first interstitial also brings the offer to remove ads.
        Assert.NotNull(Find<RemoveAdDialog>());                                  // the first full-screen ad

        // Accepting the offer opens the shop and closes the offer.
        Run("call RemoveAdDialog.OkBtnClick", "frames 60");
        Assert.True(BillingDialog.single.IsShowing());
        Assert.Null(Find<RemoveAdDialog>());
    }

    [Fact]
    public void PaidPurchaseEndsInterstitialsAtTheLevelPace()
    {
        Start();
        // Level 4 is opened with only 60 frames.
        Run("call StartController.OnLevelTestButtonClick 3", "call StartController.play", "frames 60");
        // ShowAd returns false on level 4, the first of the two levels the pace needs.
        Assert.False(ADManager.Instance.ShowAd());                               // level 4: the first of two
        // After a paid tie1 purchase, later ShowAd calls stay false and no interstitial is logged.
        Pay("com.crazy.letter.wordfind.tie1");
        Assert.False(ADManager.Instance.ShowAd());
        Assert.False(ADManager.Instance.ShowAd());
        Assert.False(InterstitialShown);
        Restart();                                                               // kept for the next start
        // After the restart, RemoveAd still reads true from saved data.
        Assert.True(GameDataManager.getInstance().RemoveAd);
    }
}
