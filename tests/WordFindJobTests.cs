/*
 * Tests the word-find mode through a shared base class that boots a phone with 8 hints, goes
 * through mode selection to the word-find home, and can then open a level by page and level button
 * and drag over its tiles. Each job test starts from Home or Play, sets PlayerPrefs values the
 * game reads, runs commands with frame waits, and checks scenes, PlayerPrefs keys and the device
 * log. Play writes its progress after Home returns and before the level page opens. Home's
 * callback runs before word-find is entered, so prefs read on entry must be set there.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>A returning player in the word-find mode, driven with the typed commands.</summary>
public abstract class WordFindTest : GameTest
{
    /// <summary>A phone with the word-find game's data boots to SlectGame, then word-find's home; beforeHome sets prefs read on the way in.</summary>
    protected void Home(Action beforeHome = null)
    {
        // Totalcoin is the value the Hints property reads; starting from 8 makes every spend or
        // gain show as a known difference.
        PlayerPrefs.SetInt("Totalcoin", 8);
        Boot();
        Run("frames 120");
        // The callback runs after boot but before word-find is entered, so prefs such as the sale
        // and sign-in dates are in place when the home reads them.
        beforeHome?.Invoke();
        Run("call ModeSeleceController.OnWordFindClick", "frames 60");
        Assert.Equal("StartScene", Engine.ActiveScene);
    }

    /// <summary>Home, then the given progress, then page and level buttons (0-based) to the game.</summary>
    protected void Play(int page, int level, int finished0 = 0, bool tutorialSeen = true)
    {
        Home();
        // finishnum0 counts cleared first-tier levels: 20 opens the next page, and 19 or 29 make
        // the coming clear a page end or the thirtieth clear.
        PlayerPrefs.SetInt("finishnum0", finished0);
        // yingd 1 marks the tutorial as seen; tests passing tutorialSeen false get the tutorial.
        if (tutorialSeen) PlayerPrefs.SetInt("yingd", 1);
        Run("call StartControl.selectLevel", "frames 60", $"call Pagebtn#{page}.button", "frames 60",
            $"call Guanbtn#{level}.Guanselect", "frames 60");
        Assert.Equal("GameScene", Engine.ActiveScene);
    }

    /// <summary>Drags over the tiles (Ablock#i, row by row) and lets go.</summary>
    protected string Spell(params int[] tiles) =>
        Run(tiles.Select((t, i) => (i == 0 ? "press" : "enter") + " Ablock#" + t).Append("release").ToArray());

    /// <summary>
    /// Game and Hints are read anew on each use, so they show state after the latest command;
    /// Logged matches a whole device line, not a prefix.
    /// </summary>
    protected static GameControl Game => Find<GameControl>();
    protected static int Hints => PlayerPrefs.GetInt("Totalcoin");
    protected static bool Logged(string line) => UnityEngine.Device.Lines.Contains(line);
}

/// <summary>One test per word-find job (J33-J44), each from the start through the game's classes.</summary>
public class WordFindJobTests : WordFindTest
{
    [Fact]
    public void J33_HomeShowsScoreAndRankSignsInOnceADayAndLeadsToShopPagesAndBack()
    {
        Home();
        var home = Find<StartControl>();
        // Besides the 8 hints, levelnum0 and levelnum1 must read 40 and 80, and the home must
        // start with text 0 and sprite shu1.
        Assert.Equal((8, 40, 80), (Hints, PlayerPrefs.GetInt("levelnum0"), PlayerPrefs.GetInt("levelnum1")));
        Assert.Equal(("0", "shu1"), (home.fen.text, home.shu.sprite.name));
        Assert.True(home.Daily.activeSelf);
        // Signing must add one hint (8 to 9) and remove the Dailyreward object within the 90
        // frames.
        Run("call Dailyreward.sign", "frames 90");
        Assert.Equal(9, Hints);
        Assert.Null(Find<Dailyreward>());
        Run("call StartControl.Shangchengbtn", "frames 30");
        Assert.True(home.sc.gameObject.activeSelf);
        // Leaving and entering again on the same day creates no Dailyreward; the sign call reports
        // none active and hints stay at 9.
        Run("call StartControl.Back", "call ModeSeleceController.OnWordFindClick", "frames 30");
        Assert.Null(Find<Dailyreward>());                // signed in today: no sign-in on a second visit
        Assert.Contains("no active Dailyreward", Run("call Dailyreward.sign"));
        Assert.Equal(9, Hints);
        Run("call StartControl.selectLevel");
        Assert.Equal("LevelPageScene", Engine.ActiveScene);
    }

    [Fact]
    public void J34_PagesShowProgressAndKeepTheNextTierLockedUntilTheFirstIsDone()
    {
        Home();
        // With 20 first-tier levels done, page 1 is open while page 2 stays locked with its button
        // disabled; Run answers a call on it with an error and the scene does not change.
        PlayerPrefs.SetInt("finishnum0", 20);
        Run("call StartControl.selectLevel", "frames 60");
        var pages = Enumerable.Range(0, 3).Select(i => Find<Pagebtn>(i)).ToArray();
        Assert.Equal(new[] { "20/20", "0/20" }, pages.Take(2).Select(p => p.prcenttext.text));
        Assert.False(pages[1].suo.activeSelf);
        Assert.True(pages[2].suo.activeSelf);
        Assert.False(pages[2].GetComponent<Button>().interactable);
        Assert.Equal("Medium 3X3  Levels:20", pages[2].leveltext.text);
        Assert.StartsWith("error: Pagebtn#2 is not interactable", Run("call Pagebtn#2.button", "frames 30"));
        Assert.Equal("LevelPageScene", Engine.ActiveScene);
        Run("call Pagebtn#1.button", "frames 30");
        Assert.Equal("Cell", Find<GuanControl>().title.text);
    }

    [Fact]
    public void J35_LevelsShowDoneCurrentAndLockedAndOpenTheChosenOne()
    {
        Home();
        // With two levels done, buttons 1 to 3 must show the done, current and locked sprites in
        // that order; the locked fourth button rejects the call, and the third opens LEVEL 3 with
        // tiles ETER.
        PlayerPrefs.SetInt("finishnum0", 2);
        Run("call StartControl.selectLevel", "frames 60", "call Pagebtn#0.button", "frames 60");
        Assert.Equal(new[] { "images1", "images0", "images2" },
            new[] { 1, 2, 3 }.Select(i => Find<Guanbtn>(i).biaozhi.sprite.name));
        Assert.False(Find<Guanbtn>(3).GetComponent<Button>().interactable);
        Assert.StartsWith("error: Guanbtn#3 is not interactable", Run("call Guanbtn#3.Guanselect", "frames 60"));
        Assert.Equal("GuanScene", Engine.ActiveScene);
        Run("call Guanbtn#2.Guanselect", "frames 60");
        Assert.Equal("LEVEL 3", Game.GuanTitleobj.text);
        Assert.Equal("ETER", string.Concat(Enumerable.Range(0, 4).Select(i => Find<Ablock>(i).value)));
    }

    [Fact]
    public void J36_AWrongWordShakesAndTheRightWordFliesToTheSlots()
    {
        Play(0, 0);                                     // CAKE on tiles K C / E A
        // K then C forms no word: both tiles get a next time later than now, and no tile stays
        // selected.
        Spell(0, 1);
        Assert.True(Find<Ablock>(0).next > Time.time && Find<Ablock>(1).next > Time.time);
        Assert.Empty(Ablock.AblocKs);
        // After 30 frames CAKE is dragged and shown before release; release writes its letters
        // into C_Value and marks all four tiles finished within five frames.
        Run("frames 30", "press Ablock#1", "enter Ablock#3", "enter Ablock#0", "enter Ablock#2");
        Assert.Equal("CAKE", Game.xianshiText.text);
        Run("release", "frames 5");
        Assert.Equal(new[] { "C", "A", "K", "E" }, Game.C_Value);
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(Find<Ablock>(i).finish));
    }

    [Fact]
    public void J37_ClearingAPagesLastLevelScoresGrowsTheTreeAndOpensTheNextPage()
    {
        // Clearing the last first-tier level with 19 done must raise finishnum0 to 20 and fen to
        // 2; after 560 frames the tree shows shu2 and 2 with Cell unlocked, and 200 more frames
        // return to the level page.
        Play(0, 19, finished0: 19);                     // MILK on tiles L M / K I
        Spell(1, 3, 0, 2);
        Run("frames 560");
        Assert.Equal((20, 2), (PlayerPrefs.GetInt("finishnum0"), PlayerPrefs.GetInt("fen")));
        Assert.Equal(("shu2", "2"), (Game.TreeImage.sprite.name, Game.precentnum.text));
        Assert.Equal("Cell unit unlocked!", Game.unlock.text);
        Run("frames 200");
        Assert.Equal("LevelPageScene", Engine.ActiveScene);
    }

    [Fact]
    public void J38_HintWritesTheNextLetterForOneHintAndOpensTheShopAtZero()
    {
        Play(0, 0);
        // One hint must fill the first slot with C, leave the second blank and drop hints from 8
        // to 7 in both the pref and the on-screen counter.
        Run("call GameControl.Hint", "frames 60");
        Assert.Equal(("C", " "), (Game.C_Value[0], Game.C_Value[1]));
        Assert.Equal((7, "x 7"), (Hints, Find<jinbi>().GetComponent<Text>().text));
        PlayerPrefs.SetInt("Totalcoin", 0);
        // At zero hints the shop opens instead, and no letter is written.
        Run("call GameControl.Hint", "frames 30");
        Assert.True(Game.sc.gameObject.activeSelf);
        Assert.Equal(" ", Game.C_Value[1]);
    }

    [Fact]
    public void J39_ShopPurchaseGoesToBillingAndOnlyAPaidOneGivesHints()
    {
        Home();
        // buyAction 1 sends chips3new to billing, which answers unpaid here, so hints stay at 8
        // and the shop closes.
        Run("call StartControl.Shangchengbtn", "frames 30", "call Shangcheng.buyAction 1", "frames 30");
        Assert.True(Logged("billing: purchase com.crazy.letter.wordfind.chips3new answered unpaid"));
        Assert.Equal(8, Hints);
        Assert.Null(Find<Shangcheng>());
        // Completing the purchase through ProcessPurchase must add 35 hints (8 to 43) and set
        // hsales to 2, the value the rule tests pass for ads removed.
        UnityInAppsIntegration.THIS.ProcessPurchase(new PurchaseEventArgs(new Product("com.crazy.letter.wordfind.chips3new", ProductType.Consumable)));
        Assert.Equal((43, 2), (Hints, PlayerPrefs.GetInt("hsales")));
    }

    [Fact]
    public void J39_FreeHintVideoGivesAHintAndTheButtonCountsDown()
    {
        Home();
        PlayerPrefs.SetInt("Tosc", 20);                 // shop opened often: a video is cached
        // The shop is opened and closed twice before the third opening, where the video button
        // must be shown.
        for (int i = 0; i < 2; i++) Run("call StartControl.Shangchengbtn", "frames 30", "call Shangcheng.back", "frames 30");
        Run("call StartControl.Shangchengbtn", "frames 30");
        var shop = Find<Shangcheng>();
        Assert.True(shop.jiliobj.activeSelf);
        // Watching gives one hint (8 to 9) and starts a two-hour countdown, read as 01:59: after
        // the first seconds, while the free button stays disabled.
        Run("call Shangcheng.jili", "frames 30");
        Assert.Equal(9, Hints);
        Assert.StartsWith("01:59:", shop.freet.text);
        Assert.False(shop.Freebtn.interactable);
    }

    [Fact]
    public void J40_SpecialSaleOpensItsOfferAndBuyGoesToBilling()
    {
        Home();
        // The offer index saved in sales, 1 to 3, picks both the expected label and the product:
        // sales 2 expects x 165 and chips8.
        Run("call SpecialPanl.Salesbtn", "frames 30");
        int offer = PlayerPrefs.GetInt("sales");
        Assert.Equal("x " + new[] { 75, 165, 465 }[offer - 1], Find<Sales>().hints.text);
        Assert.True(SpecialPanl.Spflag);
        // Buying must close the sale and clear Spflag even though billing answered unpaid.
        Run("call Sales.buy", "frames 30");
        Assert.True(Logged("billing: purchase com.crazy.letter.wordfind." + new[] { "chips4p", "chips8", "chips15p" }[offer - 1] + " answered unpaid"));
        Assert.Null(Find<Sales>());
        Assert.False(SpecialPanl.Spflag);
    }

    [Fact]
    public void J41_TheThirtiethClearSpinsTheWheelForHintsAndPlayGoesOn()
    {
        // With 29 done, clearing KIWI is the thirtieth clear; after 600 frames the wheel is up,
        // and its spin must pay 1 to 10 hints, so 9 to 18 from 8.
        Play(1, 9, finished0: 29);                      // KIWI on tiles W I / I K
        Spell(3, 1, 0, 2);
        Run("frames 600");
        Assert.True(Game.chou.gameObject.activeSelf);
        Run("call choujiang.Click", "frames 400");
        Assert.InRange(Hints, 9, 18);
        Assert.False(Game.chou.gameObject.activeSelf);
        // The rate panel follows under the same mask, and tile presses are ignored while it is up;
        // after nexttime a press selects exactly one tile.
        Assert.True(Find<RatePanl>() != null && Game.zhepanl.activeSelf);   // then the rate prompt, under the same mask
        Run("press Ablock#0", "release");
        Assert.Empty(Ablock.AblocKs);
        Run("call RatePanl.nexttime", "frames 60", "press Ablock#0");
        Assert.Single(Ablock.AblocKs);
    }

    [Fact]
    public void J42_AFirstGameShowsTheTutorialWhosePagesTurnAndSkinClosesIt()
    {
        // Without yingd the tutorial opens over the mask; indexchange 1 turns its pages forward,
        // and skin must remove it, clear the mask and save yingd 1.
        Play(0, 0, tutorialSeen: false);
        Assert.True(Game.zhepanl.activeSelf);
        var tour = Find<Yindao>();
        Run("call Yindao.indexchange 1", "frames 10");
        Assert.True(tour.cz.activeSelf);
        Run("call Yindao.indexchange 1", "call Yindao.indexchange 1", "frames 10");
        Assert.True(tour.hint.gameObject.activeSelf);
        Assert.False(tour.zy[1].interactable);
        Run("call Yindao.skin", "frames 40");
        Assert.Null(Find<Yindao>());
        Assert.False(Game.zhepanl.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("yingd"));
    }

    [Fact]
    public void J43_ANewClearAsksForARatingAndNiceRatesInTheStore()
    {
        Play(0, 0);
        // A first clear of level 0 sets normalflag on the rate panel; nice must save rted 1, open
        // the store page for the running package and close the panel.
        Spell(1, 3, 0, 2);
        Run("frames 600");
        var rate = Find<RatePanl>();
        Assert.True(rate.normalflag);
        Run("call RatePanl.nice");
        Assert.Equal(1, PlayerPrefs.GetInt("rted"));
        Assert.True(Logged("OpenURL market://details?id=" + valnoVex.CommonUtil.GetPackageName()));
        Assert.Null(Find<RatePanl>());
    }

    [Fact]
    public void J44_SettingsToggleSoundRateMailAndMoreGamesOpenTheirPages()
    {
        PlayerPrefs.SetInt("Sound", 1);                 // saved by the word-find game's first run
        Home();
        Assert.Null(Find<ShezhiPanl>());
        Assert.Null(Find<MoreGame>());
        // Sound goes from 1 to 0, with the button showing the first soundimage sprite; Rate saves
        // rted 1 and opens the store page, and Email logs a support mail.
        Run("call ShezhiPanl!.setbtn", "frames 30", "call ShezhiPanl.sound", "call ShezhiPanl.Rate", "call ShezhiPanl.Email");
        var set = Find<ShezhiPanl>();
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("rted")));
        Assert.Same(set.soundimage[0], set.soundbtnImage.sprite);
        Assert.True(Logged("OpenURL http://play.google.com/store/apps/details?id=com.crazy.letter.wordfind"));
        Assert.Contains(UnityEngine.Device.Lines, l => l.StartsWith("android: send e-mail to support@mail.example"));
        for (int visit = 0; visit < 2; visit++)             // More games opens again after its back
        {
            // Each visit must hide the settings panel, and gamebtn 1 opens the store page checked
            // after the loop.
            Run("call ShezhiPanl!.setbtn", "frames 30", "call ShezhiPanl.Game", "frames 40");
            Assert.NotNull(Find<MoreGame>());
            Assert.False(set.gameObject.activeSelf);
            Run("call MoreGame.gamebtn 1", "call MoreGame.back", "frames 40");
            Assert.Null(Find<MoreGame>());
        }
        Assert.True(Logged("OpenURL http://play.google.com/store/apps/details?id=com.example.moregame.two"));
        // setBack must hide both the settings panel and its zhengPanl.
        Run("call ShezhiPanl!.setbtn", "frames 30", "call ShezhiPanl.setBack", "frames 40");
        Assert.False(set.gameObject.activeSelf || set.zhengPanl.activeSelf);
    }
}
