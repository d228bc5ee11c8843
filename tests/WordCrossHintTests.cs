/*
 * These tests play the shipped US levels from a booted home screen and check hints, super hints,
 * fill letter, the letters-left counter, level skipping and word definitions through
 * GameController. Each test gets a freshly booted game from the constructor, because xUnit builds
 * a new instance for every test. Play jumps to a level, and Board reads the revealed letters from
 * the show dump in display order. The coin assertions take 500 as a fresh player's balance. Star
 * letters pay 5 each when revealed, which is why several totals include an extra 5.
 */
using System;
using System.IO;
using System.Linq;
using Model;
using UnityEngine;
using Xunit;

/// <summary>
/// J10-J14, J16: hints, super hint, fill letter, letters-left counter, skip level and word
/// definitions on the shipped US levels and config, from the start, through GameController as
/// the game scene joins it. Level 1 "ETA": TEA across, EAT down (the star word), ATE across;
/// wheel E, T, A; its letter cells GameGridItem#0-6 are T E A / A / A T E.
/// </summary>
public class WordCrossHintTests : GameTest
{
    /// <summary>
    /// These are the wheel positions of level 1's letters, E, T and A, used with Spell.
    /// </summary>
    const int E = 0, T = 1, A = 2;
    public WordCrossHintTests()
    {
        Boot();
        Run("frames 120");
    }

    /// <summary>Jumps a new player ahead with the home's test button, then plays the latest level.</summary>
    void Play(int level)
    {
        // The test button takes the number of levels to mark as done, so Play(4) passes 3.
        if (level > 1) Run("call StartController.OnLevelTestButtonClick " + (level - 1));
        Run("call StartController.play", "frames 120");
        // Level 1 opens its help page first, and this closes it.
        if (level == 1) Run("call GameHelper#1.skip", "frames 30");
    }


    /// <summary>
    /// Returns the text after ": " on each board cell line, in show order.
    /// </summary>
    static string[] Board(string shown) =>
        shown.Split('\n').Where(l => l.Contains("GameBoard/Item(Clone)/charText: ")).Select(l => l.Split(": ")[1].Trim()).ToArray();

    [Fact]
    public void J10_HintRevealsTheNextLetterForItsPriceAndTheTutorialHintIsFreeAndGotitPays()
    {
        Play(1);
        // TE is a wrong word. The first wrong word opens the hint tutorial.
        Run("press LetterBtn#1", "enter LetterBtn#0", "release", "frames 30");  // TE: the first wrong word
        Assert.True(Find<HintTutorial>().IsShowing);

        // During the tutorial, the hint is free and reveals T, the first letter of TEA.
        Run("call GameController.OnHintBtnClick", "frames 60");
        Assert.Equal(new[] { "T" }, Board(Run("show")));
        Assert.Equal(500, CoinRecorder.coin);                         // the tutorial's hint is free
        // Gotit pays 25 coins, giving 525, and closes the tutorial.
        Run("call HintTutorial.Gotit", "frames 120");
        Assert.Equal(525, CoinRecorder.coin);
        Assert.Null(Find<HintTutorial>());

        Run("call GameController.OnHintBtnClick", "frames 60");
        Assert.Equal(new[] { "T", "E" }, Board(Run("show")));
        // The second hint costs 40. E is a star letter and pays 5 back: 525 - 40 + 5 = 490.
        Assert.Equal(525 - 40 + 5, CoinRecorder.coin);                // E is a star letter of EAT
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J11_SuperHintRevealsThePickedCellAndTheFirstIsFree()
    {
        Play(1);
        Assert.Contains("HintSelectDialog/msg: Choose a letter", Run("call GameController.OnSelectHintButtonClick", "frames 10", "show"));
        // Cell 4 is the first letter of ATE, the A of the bottom row.
        Assert.Contains("HintSelectDialog/msg: Confirm your choice", Run("call GameGridItem#4.OnCharClick", "frames 10", "show"));
        // The first super hint reveals that cell without taking coins. After it, the button shows
        // a price of 60.
        var shown = Run("call GameController.OnSelectHintDialogOkClick", "frames 60", "show");
        Assert.Equal(new[] { "A" }, Board(shown));
        Assert.True(Find<GameGridItem>(4).IsHinted());
        Assert.Equal(500, CoinRecorder.coin);
        Assert.Contains("SuperHintBtn/priceText: 60", shown);
        Assert.False(HintSelectDialog.IsShowing());
    }

    [Fact]
    public void J12_FillLetterOnLevel2IsFreeAndClosesItsTutorialWhenItsTargetIsTapped()
    {
        Play(2);                                                     // RATE, TEAR, ART, EAR
        // The letter is taken from the button's own text, because the shipped level picks it.
        string letter = Find<GameController>().FillLetterBtn.GetComponentInChildren<UnityEngine.UI.Text>().text;
        Assert.Contains($"FillLetterTutorialDialog(Clone)/MsgText: All letters {letter} will be revealed", Run("show"));
        // A tap outside the target must leave the tutorial open.
        Run("press FillLetterTutorialDialog", "release");            // a tap beside the target
        Assert.NotNull(Find<wordScape.UI.dialog.FillLetterTutorialDialog>());

        // Pressing on the dialog and releasing over dismissObject counts as a tap on the target.
        // It closes the tutorial and fills the letter.
        var shown = Run("press FillLetterTutorialDialog", "enter dismissObject", "release", "frames 120", "show");
        Assert.Null(Find<wordScape.UI.dialog.FillLetterTutorialDialog>());
        // Every revealed cell must hold the chosen letter, and at least two cells must be
        // revealed.
        Assert.True(Board(shown).Length >= 2 && Board(shown).All(l => l == letter), string.Join(",", Board(shown)));
        Assert.Equal(505, CoinRecorder.coin);                         // free; one star letter of RATE
        // After use, the fill-letter button no longer appears in the dump.
        Assert.DoesNotContain("GameController/FillLetterBtn:", shown);
    }

    [Fact]
    public void J13_LettersLeftCounterOnLevel3IsFreeThroughItsTutorialAndCountsDown()
    {
        Play(3);                                                     // STONE, SENT, ONSET, NEST; wheel N E S O T
        Assert.Contains("SimpleTutorialDialog/MsgText: Tap to enable", Run("show"));
        // The tap on the tutorial's target turns the counter on. The follow-up tutorial is closed
        // directly.
        Run("press SimpleTutorialDialog", "enter dismissClickObject", "release", "frames 30");
        Run("call LetterLeftCountTutorialDialog.RealCose", "frames 30");
        // Reads the counters of the five wheel letters in wheel order, N E S O T.
        string Counts() => string.Join(",", Enumerable.Range(0, 5).Select(i => Find<LetterBtn>(i).LeftCounText.text));
        Assert.Equal("4,4,4,2,4", Counts());
        // After spelling NEST, N, E, S and T each drop by one, and O stays at 2.
        Spell(0, 1, 2, 4);                                           // NEST
        Assert.Equal("3,3,3,2,3", Counts());
        Assert.Equal(505, CoinRecorder.coin);                         // free; S is a star letter of ONSET
    }

    [Fact]
    public void J14_SkipLevelIsOfferedAtOnceAndTwiceTheWordCountOfWrongWords()
    {
        Play(2);
        // The fill-letter tutorial is closed first so the wrong words are counted in play.
        Run("press FillLetterTutorialDialog", "enter dismissObject", "release", "frames 60");
        void Wrong() => Spell(0, 1, 2);                              // RTE
        Wrong();
        // The first wrong word opens the hint tutorial, and backbtn closes it without a hint.
        Run("call HintTutorial.backbtn", "frames 30");
        // Four wrong words on this level of four words bring the skip offer, priced at 100.
        Wrong(); Wrong(); Wrong();                                   // 4 wrong words, 4 words
        var offer = Run("show");
        Assert.Contains("PurchaseDialog(Clone)/Title: Skip level", offer);
        Assert.Contains("PurchaseDialog(Clone)/CoinNumText: 100", offer);
        Run("call PurchaseDialog.NoBtnClick", "frames 30");
        Assert.Contains("GameController/title: Level 2", Run("show"));

        // Three more wrong words bring no offer. The eighth, twice the word count, brings it
        // again.
        Wrong(); Wrong(); Wrong();
        Assert.Null(Find<PurchaseDialog>());
        Wrong();
        // Accepting takes 100 coins from 505 and opens level 3, which also becomes the latest
        // level.
        var next = Run("call PurchaseDialog.OkBtnClick", "frames 120", "show");
        Assert.Contains("GameController/title: Level 3", next);
        Assert.Equal(405, CoinRecorder.coin);                         // 505 after the fill letter
        Assert.Equal(3, GameDataManager.getInstance().GetLatestLevel());
    }

    [Fact]
    public void J16_DictionaryListsFoundWordsAndABoughtDefinitionStaysBought()
    {
        Play(1);
        var button = Find<GameController>().DictionaryBtn.gameObject;
        // The dictionary button stays hidden until a word is found.
        Assert.False(button.activeSelf);
        Spell(T, E, A);
        Assert.True(button.activeSelf);
        Assert.Contains("WordDictionaryItem(Clone): TEA", Run("call GameController.OnDictionaryBtnClick", "frames 60", "show"));
        var offer = Run("press WordDictionaryItem(Clone)", "release", "frames 30", "show");
        Assert.Contains("PurchaseDialog(Clone)/Title: TEA", offer);
        Assert.Contains("PurchaseDialog(Clone)/CoinNumText: 20", offer);
        // The definition costs 20: 505 after TEA, minus 20, gives 485. The word is saved in
        // us_WordMeaningFound.
        var meaning = Run("call PurchaseDialog.OkBtnClick", "frames 60", "show");
        Assert.Contains("WordDefinationDialog(Clone)/Title: TEA", meaning);
        Assert.Contains("Text1: A hot drink made by pouring boiling water on dried leaves.", meaning);
        Assert.Equal(485, CoinRecorder.coin);
        Assert.Equal(new[] { "TEA" }, File.ReadAllLines(Path.Combine(SaveFolder, "us_WordMeaningFound")));

        // After a restart, tapping a cell of TEA shows the next definition text with no purchase
        // dialog and no coin change.
        Restart();
        Run("frames 120", "call StartController.play", "frames 120");
        var again = Run("call GameGridItem#0.OnCharClick", "frames 60", "show");   // T of TEA on the board
        Assert.Contains("Text1: The dried leaves used to make this drink.", again);
        Assert.DoesNotContain("PurchaseDialog", again);
        Assert.Equal(485, CoinRecorder.coin);
    }

    [Fact]
    public void HintSaleHalvesTheHintPriceAndSuperHintsCostTheirPriceAfterTheFirst()
    {
        // A hint sale ending 30 minutes from now is set before the level starts.
        GameDataManager.getInstance().SetHintSaleEndTime(DateTime.Now.AddMinutes(30));
        Play(1);
        // The shown hint price is 20, half of the 40 in J10.
        Assert.Contains("GameHintBtn/PriceText: 20", Run("show"));
        Run("call GameController.OnHintBtnClick", "frames 60");
        Assert.Equal(480, CoinRecorder.coin);

        // Super hints are used on cells 4 and 6. The first is free and the second costs 60.
        foreach (var cell in new[] { 4, 6 })
            Run("call GameController.OnSelectHintButtonClick", "call GameGridItem#" + cell + ".OnCharClick", "call GameController.OnSelectHintDialogOkClick", "frames 60");
        // T comes from the hint, A from cell 4 and E from cell 6, so 480 - 0 - 60 = 420.
        Assert.Equal(new[] { "T", "A", "E" }, Board(Run("show")));
        Assert.Equal(480 - 0 - 60, CoinRecorder.coin);
    }

    [Fact]
    public void PaidFillLetterAndLetterCounterComeAfterTheirTutorialsForTheirPrice()
    {
        // Both tutorials are marked as seen, so the tools are offered at a price.
        GameDataManager.getInstance().SetFillLetterTutorialShowed();
        GameDataManager.getInstance().SetLetterLeftCountTutorialShowed();
        Play(4);                                                     // RHTAE: both paid here
        // Level 4 opens the flying-bonus tutorial, which is closed directly.
        Run("call FlyBonusTutorialDialog.RealCose");
        var shown = Run("show");
        Assert.Contains("LetterCountBtn/LeftCountPrice/Text: 60", shown);
        var game = Find<GameController>();
        Assert.True(game.FillLetterBtn.activeSelf && game.fillLetterPriceContainer.activeSelf);
        // The letter counter costs 60: 500 - 60 = 440. Counter texts then appear on the wheel
        // keys.
        Run("call GameController.OnLetterCountBtnClick");
        Assert.Equal(440, CoinRecorder.coin);
        Assert.Contains("Keybtn(Clone)/LeftCounText:", Run("show"));
        // Fill letter costs another 60, leaving 380, and reveals cells after 120 frames.
        Run("call GameController.OnFillLetterBtnClick");
        Assert.Equal(380, CoinRecorder.coin);
        Assert.NotEmpty(Board(Run("frames 120", "show")));
        Assert.False(game.FillLetterBtn.activeSelf);                  // once a level
    }

    [Fact]
    public void TooFewCoinsOpenTheShopAndTakeNothing()
    {
        Play(1);
        // This leaves 10 coins, too few for any tool.
        CoinRecorder.single.addcoin(-490);
        Run("call GameController.OnHintBtnClick", "frames 30");
        Assert.True(BillingDialog.single.IsShowing());
        // No letter may be revealed when the shop opens in place of a hint.
        Assert.Empty(Board(Run("show")));
        Run("call BillingDialog.back", "frames 30");

        // Raising the used count makes the next super hint a paid one, so too few coins opens the
        // shop instead of the select dialog.
        GameDataManager.getInstance().AddSuperHintUsedCount();
        Run("call GameController.OnSelectHintButtonClick", "frames 30");
        Assert.True(BillingDialog.single.IsShowing() && !HintSelectDialog.IsShowing());
        Run("call BillingDialog.back", "frames 30");

        // Tapping cell 6 of the unfinished ATE offers its definition at 15 for each of its 3
        // hidden letters.
        var offer = Run("call GameGridItem#6.OnCharClick", "frames 30", "show");  // ATE, unfinished
        Assert.Contains("PurchaseDialog(Clone)/CoinNumText: 45", offer);       // 15 a hidden letter
        // Accepting with 10 coins opens the shop, keeps the offer open, and neither takes coins
        // nor reveals letters.
        Run("call PurchaseDialog.OkBtnClick", "frames 30");
        Assert.True(BillingDialog.single.IsShowing());
        Assert.NotNull(Find<PurchaseDialog>());
        Assert.Equal(10, CoinRecorder.coin);
        Assert.Empty(Board(Run("show")));
    }

    [Fact]
    public void AFoundWordsDefinitionGoesByVideoWhenCoinsAreLowAndAVideoIsCached()
    {
        Play(1);
        Spell(T, E, A);
        // This leaves 205 coins after the 505 from TEA.
        CoinRecorder.single.addcoin(-300);
        // A cached rewarded video is required for the video route to be offered.
        Assert.True(ADManager.Instance.hascash);
        Run("call GameController.OnDictionaryBtnClick", "frames 30", "press WordDictionaryItem(Clone)", "release", "frames 30");
        var dialog = Find<PurchaseDialog>();
        // With low coins, the purchase dialog offers the video instead of the coin price.
        Assert.True(dialog.VideoImage.activeSelf && !dialog.CoinImage.activeSelf);
        // Accepting gets the definition without changing coins and marks TEA as opened.
        var meaning = Run("call PurchaseDialog.OkBtnClick", "frames 120", "show");
        Assert.Contains("WordDefinationDialog(Clone)/Title: TEA", meaning);
        Assert.Equal(205, CoinRecorder.coin);
        Assert.True(WordMeaningModel.Instance.IsWordMeaningOpened("TEA"));
    }

    [Fact]
    public void TutorialHintPressedMidShakeLeavesTheHintButtonInItsPlace()
    {
        Play(1);
        var hint = Find<GameHintBtn>().transform;
        Vector3 place = hint.localPosition;
        // The overlay is placed where the scene places it, so the shake and the hint run as they
        // do in the scene.
        Find<GameController>().hyd.transform.localPosition = new Vector3(200, 100);  // the overlay, as the scene places it
        // 150 frames bring the test to just before the hint button's next shake, after TE has
        // started the tutorial.
        Run("press LetterBtn#1", "enter LetterBtn#0", "release", "frames 150");   // TE; the next shake at 3 s
        Run("call GameController.OnHintBtnClick", "frames 120");                    // its hints() falls in that shake
        // The hint button must end at the position it had before the shake.
        Assert.Equal(place, hint.localPosition);
    }

    [Fact]
    public void ClosingTheWordDefinitionTutorialLeavesOtherAnimationsRunning()
    {
        // Play(6) opens level 6, where spelling MOUSE opens the definition tutorial.
        Play(6);                                                     // ESUOM: MOUSE opens the tutorial
        const int E = 0, S = 1, U = 2, O = 3, M = 4;
        Spell(M, O, U, S, E);
        Run("call WordDefinationTutorialDialog.Close", "frames 30");
        var pulse = Find<GameHintBtn>().yim;                         // the hint button's endless pulse
        // Two alpha readings 30 frames apart must differ, showing the pulse is still running after
        // the tutorial closed.
        float alpha = pulse.color.a;
        Run("frames 30");
        Assert.NotEqual(alpha, pulse.color.a);
    }
}
