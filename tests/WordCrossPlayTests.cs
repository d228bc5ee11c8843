/*
 * These tests play the shipped US levels from a booted home screen and check spelling, level
 * completion, shuffling, bonus words, star and flying rewards, tree growth and saving when
 * quitting. Each test gets a freshly booted game from the constructor, because xUnit builds a new
 * instance for every test. Board reads revealed letters from the show dump, and Prefs reads the
 * saved player-prefs JSON, so a test can check what was written. Coin assertions start from 500,
 * and each revealed star letter adds 5.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Model;
using UnityEngine;
using Xunit;

/// <summary>
/// J6-J9, J15, J29, J30: word-cross play on the shipped US levels, from the start, through
/// GameController as the game scene joins it. Level 1 is "ETA" (TEA across, EAT down, ATE across;
/// bonus ETA; star word EAT); its wheel letters are LetterBtn#0 E, #1 T, #2 A.
/// </summary>
public class WordCrossPlayTests : GameTest
{
    /// <summary>
    /// These are the wheel positions of level 1's letters, used with Spell.
    /// </summary>
    const int E = 0, T = 1, A = 2;

    public WordCrossPlayTests()
    {
        Boot();
        Run("frames 120");
    }

    /// <summary>Home, Play, and on level 1 the first help page closed.</summary>
    void PlayLatestLevel()
    {
        Run("call StartController.play", "frames 120");
        // ShareClass.level decides whether the help page of level 1 needs closing.
        if (ShareClass.level == 1) Run("call GameHelper#1.skip", "frames 30");
    }


    /// <summary>
    /// 32 is the length of "GameBoard/Item(Clone)/charText: " (10 + 12 + 10), so Substring(32)
    /// keeps only the letter.
    /// </summary>
    static string[] Board(string shown) =>
        shown.Split('\n').Where(l => l.StartsWith("GameBoard/Item(Clone)/charText: ")).Select(l => l.Substring(32).Trim()).ToArray();

    /// <summary>
    /// Reads the prefs file from persistentDataPath, so the assertions see only values already
    /// written to disk.
    /// </summary>
    static string Prefs => File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"));

    [Fact]
    public void J6_SpelledWordFillsItsCellsAndMissesAreTold()
    {
        PlayLatestLevel();
        // The show is taken before release, while the letters are still being dragged.
        var spelling = Run("press LetterBtn#1", "enter LetterBtn#0", "enter LetterBtn#2", "show");
        Assert.Contains("xsText/text: TEA", spelling);
        Assert.NotNull(Find<sline>(1));                              // two strokes join three letters
        Run("release", "frames 120");
        Assert.Equal(new[] { "T", "E", "A" }, Board(Run("show")));

        // Going back onto T removes the last letter, leaving T alone, which release reports as a
        // wrong length.
        Run("press LetterBtn#1", "enter LetterBtn#0", "enter LetterBtn#1");  // back onto T drops E
        Assert.Contains("xsText/text: T\n", Run("show"));
        Assert.Contains("tishi/Text: Wrong Word Length", Run("release", "show"));

        Run("frames 120", "press LetterBtn#1", "enter LetterBtn#0", "enter LetterBtn#2", "release", "frames 3");
        // Spelling TEA again shakes its first cell off x = 0 instead of filling it.
        Assert.NotEqual(0f, Find<GameGridItem>(0).transform.localPosition.x);  // found before: shakes
    }

    [Fact]
    public void J7_LastWordCompletesTheLevelAndNextOpensTheFollowingOne()
    {
        PlayLatestLevel();
        Spell(T, E, A); Spell(E, A, T); Spell(A, T, E);
        var done = Run("frames 240", "show");
        Assert.Contains("LevelCompletedDialog/TreeNumRewardText: +2", done);
        // Completing the level saves 2 as the latest level under us_latest_level.
        Assert.Equal(2, GameDataManager.getInstance().GetLatestLevel());
        Assert.Contains("\"us_latest_level\":2", Prefs);

        var next = Run("call GameController.next", "frames 120", "show");
        Assert.Contains("GameController/title: Level 2", next);
        // Level 2's wheel holds R, T, E and A, and its board starts empty.
        Assert.Equal(new[] { "R", "T", "E", "A" }, Enumerable.Range(0, 4).Select(i => Find<LetterBtn>(i).tvalue));
        Assert.Empty(Board(next));
    }

    [Fact]
    public void J8_ShuffleMovesTheLettersToOtherPlacesOnTheWheel()
    {
        PlayLatestLevel();
        // Reads the anchored positions of the three wheel buttons by index.
        Vector2[] Places() => Enumerable.Range(0, 3).Select(i => Find<LetterBtn>(i).Rect.anchoredPosition).ToArray();
        var before = Places();
        var after = before;
        // Shuffling is repeated up to 10 times, because a single shuffle may leave every letter
        // where it was.
        for (int i = 0; i < 10 && after.SequenceEqual(before); i++)  // a shuffle may keep the order
        {
            Run("call GameController.shuffle", "frames 60");
            after = Places();
        }
        Assert.False(after.SequenceEqual(before));
        // Sorted by x then y, the positions must be the same set, so the letters only trade
        // places.
        Assert.Equal(before.OrderBy(p => p.x).ThenBy(p => p.y), after.OrderBy(p => p.x).ThenBy(p => p.y));
    }

    [Fact]
    public void J9_BonusWordIsListedKeptAndPaidAtTheLevelsEnd()
    {
        PlayLatestLevel();
        Spell(E, T, A);
        // The bonus word is saved at once as a count and the word, 1|ETA.
        Assert.Contains("\"us_bonus_word_found\":\"1|ETA\"", Prefs);
        Assert.Null(Find<Epanl>());                                   // the list is saved hidden

        // Show true opens the list. Show false must hide it fully and clear ShareClass.Epanlf.
        var listed = Run("frames 60", "call Epanl!.Show true", "frames 30", "show");
        Assert.Contains("Epanl/BonusContentRoot/BonusWordFound(Clone)/BonusWordText: ETA", listed);
        var ep = Find<Epanl>();
        Assert.True(ep.IsShowing && ShareClass.Epanlf);
        Run("call Epanl.Show false", "frames 30");
        Assert.False(ep.IsShowing || ep.gameObject.activeSelf || ShareClass.Epanlf);

        Spell(T, E, A); Spell(E, A, T); Spell(A, T, E);
        var done = Run("frames 240", "show");
        Assert.Contains("LevelCompletedDialog/BonusWordNumtext: +2", done);
        // 500 + 15 + 2 = 517: fifteen coins from three star letters of EAT at 5 each, plus 2 for
        // the bonus word.
        Assert.Contains("CoinRecorder/jinbitext: 517", done);      // 500 + 15 star letters + 2 bonus
        Run("call GameController.next", "frames 60");
        // After next, the bonus word is also saved in us_bonusWordFound.
        Assert.Equal(new[] { "ETA" }, File.ReadAllLines(Path.Combine(SaveFolder, "us_bonusWordFound")));
    }

    [Fact]
    public void J15_StarWordAndFlyingBonusPayTheirCoinsAndThePackEndOpensTheNextPack()
    {
        Run("call StartController.OnLevelTestButtonClick 3");      // level 4 "RHTAE": a ufo level
        PlayLatestLevel();
        Run("call FlyBonusTutorialDialog.RealCose");
        // These are level 4's wheel positions. T4, A4 and E4 avoid the class constants of level 1.
        const int R = 0, H = 1, T4 = 2, A4 = 3, E4 = 4;
        Spell(E4, A4, R, T4, H);                                     // EARTH, the star word
        // EARTH, the star word, reveals 5 star letters at 5 coins each: 500 + 25 = 525.
        Assert.Equal(525, CoinRecorder.coin);                        // 5 stars of 5 coins
        Spell(H, E4, A4, R, T4); Spell(E4, R, A4); Spell(A4, R, T4); Spell(R, A4, T4); Spell(H, E4, A4, T4);
        Run("frames 240");
        // Whatever remains above 525 and the first pack's 20-coin reward comes from the flying
        // bonus, and it must be a positive multiple of 10.
        int flyBonus = CoinRecorder.coin - 525 - 20;                  // 20: the first pack's reward
        Assert.True(flyBonus > 0 && flyBonus % 10 == 0, "fly bonus coins " + flyBonus);

        var next = Run("call GameController.next", "frames 60", "show");
        // Level 5 starts a new pack, which loads the dark game scene.
        Assert.StartsWith("scene ws_Dynamic_Game_Dark", next);
        Assert.Contains("GameController/title: Level 5", next);
    }

    [Fact]
    public void J29_LevelRewardGrowsTheTreeAndTheProgressBarShowsOnATap()
    {
        PlayLatestLevel();
        Spell(T, E, A); Spell(E, A, T); Spell(A, T, E);
        // 600 frames let the level's reward reach the tree.
        var grown = Run("frames 600", "show");
        Assert.Contains("TreeGrowth/suyenum: 2", grown);
        Assert.Contains("TreeGrowProgress/sujdText: 0/6", grown);     // 2 of 2 leaves: the next stage

        var bar = Find<TreeGrowProgress>().transform;
        // The bar is hidden before the tap, so the tap must show it at scale one. After 120 more
        // frames it hides itself again.
        bar.localScale = Vector3.zero;                               // hidden, as the scene holds it
        Run("call TreeGrowProgress.jindubtn", "frames 60");
        Assert.Equal(Vector3.one, bar.localScale);
        Run("frames 120");
        Assert.Equal(Vector3.zero, bar.localScale);

        // With latest level 5, the tree shows 8, the total after finishing the first pack.
        GameDataManager.getInstance().SetLatestLevel(5);
        Assert.Contains("TreeGrowth/suyenum: 8", Run("call TreeGrowth.UpdateTreeGrowth", "show")); // pack 1 done
    }

    [Fact]
    public void TreeKeepsItsLastStagesAndTheBarCountsIntoTheLastOne()
    {
        Run("call StartController.OnLevelTestButtonClick 5998");    // 2 x 4 + 2 x 5994 = 11996 leaves
        Restart();
        // 11996 leaves show as 2496 of the stage's 2500, so the stage began at 9500.
        Assert.Contains("TreeGrowProgress/sujdText: 2496/2500", Run("frames 120", "show"));
        // Six more leaves make 12002. That passes 12000 into the last stage, showing 2 of 4000.
        Run("call TreeGrowProgress.add 6", "frames 120");
        Assert.Contains("TreeGrowProgress/sujdText: 2/4000", Run("show"));   // into the last stage, 12000-16000

        Run("call StartController.OnLevelTestButtonClick 2002");    // 16000 leaves: the table's end
        Restart();
        // At the end of the table, the bar stays full at 4000/4000 instead of starting a new
        // stage.
        Assert.Contains("TreeGrowProgress/sujdText: 4000/4000", Run("frames 120", "show"));
    }

    [Fact]
    public void J30_QuitMidLevelKeepsTheFoundWordsForTheNextStart()
    {
        PlayLatestLevel();
        Spell(T, E, A);
        // The game quits during a level, and this must log no engine error.
        Engine.Quit();                                               // from the game scene
        Assert.Empty(Engine.Errors);
        Restart();
        Run("frames 120", "call StartController.play", "frames 120");
        Assert.Equal(new[] { "T", "E", "A" }, Board(Run("show")));
        Spell(T, E, A);
        // The restored TEA shows its letters and pays nothing when spelled again, so coins stay
        // 505.
        Assert.Equal(505, CoinRecorder.coin);                        // the restored word pays nothing again
    }

    [Fact]
    public void CrossingWordsFillAndPayTheSharedCellOnce()
    {
        PlayLatestLevel();
        // Of TEA's letters, only E is a star letter of EAT, so TEA pays 5.
        Spell(T, E, A);                                              // reveals E of the star word EAT
        Assert.Equal(505, CoinRecorder.coin);
        Spell(E, A, T);
        Assert.Equal(new[] { "T", "E", "A", "A", "T" }, Board(Run("show")));
        // EAT shares its E with TEA. Only its A and T are new, paying 10, so the total reaches
        // 515.
        Assert.Equal(515, CoinRecorder.coin);                        // A and T only
    }

    [Fact]
    public void WordOfNoOpenLengthIsToldAndAnyOtherMissOnlyShakes()
    {
        PlayLatestLevel();
        // TE has a length no open word uses, so the game reports it. This first wrong word opens
        // the hint tutorial.
        Run("press LetterBtn#1", "enter LetterBtn#0", "release");
        Assert.Contains("tishi/Text: Wrong Word Length", Run("show"));
        Assert.True(Find<HintTutorial>().IsShowing);                  // the first wrong word starts it
        Run("call HintTutorial.backbtn", "frames 120");

        // TAE has the right length but is no word. It only shakes the spelling text and shows no
        // message.
        Run("press LetterBtn#1", "enter LetterBtn#2", "enter LetterBtn#0", "release", "frames 3");
        Assert.Null(Find<tishi>());
        Assert.NotEqual(0f, Find<xsText>().rect.localPosition.x);   // TAE: right length, no word
        // Both misses were counted.
        Assert.Equal(2, GameHintBtn.errorNum);
    }

    [Fact]
    public void RepeatedBonusWordIsToldAndNotCountedAgainEvenAfterARestart()
    {
        PlayLatestLevel();
        Spell(E, T, A);
        // ETA spelled again is reported as a duplicate, and the bonus count stays at 1.
        Run("press LetterBtn#0", "enter LetterBtn#1", "enter LetterBtn#2", "release");
        Assert.Contains("tishi/Text: Duplicate bonus words", Run("show"));
        Assert.Equal(1, Epanl.BounsWordNum);

        // After a restart the saved bonus list still marks ETA as found.
        Restart();
        Run("frames 120", "call StartController.play", "frames 120");
        Run("press LetterBtn#0", "enter LetterBtn#1", "enter LetterBtn#2", "release");
        Assert.Contains("tishi/Text: Duplicate bonus words", Run("show"));
        Assert.Equal(1, Epanl.BounsWordNum);
    }

    [Fact]
    public void TwoBonusWordsFoundBeforeTheFirstRowShowsAreBothListedAndPaidOnce()
    {
        Run("call StartController.OnLevelTestButtonClick 1");        // level 2 RTEA: bonus TEA and EAT
        PlayLatestLevel();
        Run("press FillLetterTutorialDialog", "enter dismissObject", "release", "frames 60");
        // These are level 2's wheel positions, where R is 0.
        const int T2 = 1, E2 = 2, A2 = 3;
        // TEA and EAT are both bonus words on level 2. They are found before the list ever opens.
        Run("press LetterBtn#" + T2, "enter LetterBtn#" + E2, "enter LetterBtn#" + A2, "release");
        Spell(E2, A2, T2);
        var listed = Run("call Epanl!.Show true", "frames 30", "show");
        Assert.Contains("BonusWordFound(Clone)/BonusWordText: TEA", listed);
        // EAT appears exactly once, and the bonus total of 4 counts 2 coins for each word.
        Assert.Single(listed.Split('\n'), l => l.EndsWith("BonusWordText: EAT"));
        Assert.Equal(4, Find<Epanl>().GetTotalBonusCoins());
    }

    [Fact]
    public void PausesAfterAWinKeepNoBoardOfTheWonLevel()
    {
        PlayLatestLevel();
        Spell(T, E, A); Spell(E, A, T); Spell(A, T, E);
        Run("frames 240");
        // Pausing repeatedly after the win must not save the board of the finished level under
        // us_last_play_data.
        Engine.Pause(true); Engine.Pause(false); Engine.Pause(true);
        Assert.False(PlayerPrefs.HasKey("us_last_play_data"));
    }

    [Fact]
    public void FlyingBonusShownAgainAfterHidingKeepsItsCellSize()
    {
        Run("call StartController.OnLevelTestButtonClick 3");      // level 4 "RHTAE": a ufo level
        PlayLatestLevel();
        Run("call FlyBonusTutorialDialog.RealCose");
        var ufo = Find<wordScape.UI.Game.UIWordFlyBonus>();
        Vector3 size = ufo.transform.localScale;
        // The flying bonus starts at a scale other than one.
        Assert.NotEqual(Vector3.one, size);
        // After Hide and a Move without animation, the scale must be the same as before.
        ufo.Hide();
        ufo.Move(ufo.transform.position, false);
        Assert.Equal(size, ufo.transform.localScale);
    }
}
