/*
 * Tests the word-cross home, the pack list and the levels of a pack, with each test starting on
 * the home scene because the constructor boots and waits 120 frames. Some tests move between
 * screens by calling controller methods through Run. Others save a latest level, reload a scene
 * through ThemeManager and then read the pack and level rows back from their components. IndexOf
 * and Levels read rows in the order Find returns them and stop at the first index with no
 * component.
 */
using System;
using System.Collections.Generic;
using Model;
using UnityEngine;
using wordScape.UI.dialog;
using Xunit;

/// <summary>J3 word-cross home, J4 packs and J5 levels of a pack, from the start.</summary>
public class HomePacksLevelsTests : GameTest
{
    public HomePacksLevelsTests()
    {
        Boot();
        Run("frames 120");
    }

    /// <summary>
    /// Gives the first index whose component matches, or -1 once Find runs out of components
    /// without a match.
    /// </summary>
    static int IndexOf<T>(Func<T, bool> match) where T : Component
    {
        for (int i = 0; Find<T>(i) != null; i++)
            if (match(Find<T>(i))) return i;
        return -1;
    }

    static List<string> Levels()
    {
        var rows = new List<string>();
        // Each row is the level label followed by its state, for example "LEVEL 1 Not Solved".
        for (int i = 0; Find<Guanlevel>(i) != null; i++) rows.Add(Find<Guanlevel>(i).levelT.text + " " + Find<Guanlevel>(i).levelS.text);
        return rows;
    }

    [Fact]
    public void HomeShowsTheStartingCoinsAndPlayOpensLevelOne()
    {
        var home = Run("show");
        Assert.Contains("CoinRecorder/jinbitext: 500", home);
        Assert.Contains("TreeGrowProgress/sujdText: 0/2", home);

        var game = Run("call StartController.play", "frames 120", "show");
        Assert.StartsWith("scene ws_Dynamic_Game_Light", game);
        Assert.Contains("GameController/title: Level 1", game);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayOpensTheLatestLevelOrThePacksPastTheLastLevel()
    {
        // With latest level 3 saved, play opens level 3 directly and skips the packs.
        GameDataManager.getInstance().SetLatestLevel(3);
        Assert.Contains("GameController/title: Level 3", Run("call StartController.play", "frames 60", "show"));

        // One past maxLevel leaves no level to open, so play lands on the packs instead.
        GameDataManager.getInstance().SetLatestLevel(LevelManager.Instance.maxLevel + 1);
        ThemeManager.LoadStartScene();
        Assert.StartsWith("scene ws_Dynamic_Pack", Run("frames 2", "call StartController.play", "frames 2", "show"));
    }

    [Fact]
    public void EscapeClosesSettingsThenTheDailyWheelThenOpensTheQuitPanel()
    {
        Assert.Single(DialogManager.Instance.Dialogs); // the first day's reward wheel
        // The first Escape closes only the settings panel and leaves the daily wheel open, so the
        // back key deals with one layer at a time.
        Run("call PauseAnds.Opentn", "frames 20", "key Escape", "frames 20");
        Assert.False(Find<PauseAnds>().IsShowing);
        Assert.Single(DialogManager.Instance.Dialogs);

        Run("key Escape", "frames 30");
        Assert.Empty(DialogManager.Instance.Dialogs);
        // With nothing left open, Escape opens the home scene's own quit panel, and its full scale
        // shows the tween has finished.
        Run("key Escape", "frames 20");
        Assert.Equal("ws_Dynamic_Start", Engine.ActiveScene);
        Assert.Equal(1f, Find<StartController>().Quit.body.localScale.x, 3);
    }

    [Fact]
    public void PacksListTheChaptersPacksWithProgressAndOpenTheirLevels()
    {
        var packs = Run("call StartController.play", "frames 60", "call PauseAnds.ClickChapter", "frames 30",
            "call LevelSelectController.back", "frames 30", "show");
        Assert.StartsWith("scene ws_Dynamic_Pack", packs);
        Assert.Contains("PackItemPrefab(Clone)/titleT: Spring", packs);
        Assert.Contains("PackLevelPrefab(Clone)/title: Dawn\n", packs);
        // The progress is the solved count in yellow over the pack's four levels, here 0 of 4.
        Assert.Contains("PackLevelPrefab(Clone)/Tf: <color=#ffd500>0</color><color=#FFFFFF>/4</color>", packs);
        Assert.Contains("PackLevelPrefab(Clone)/title: Morning\n", packs);

        int morning = IndexOf<Pagelevel>(p => p.title.text == "Morning");
        // Morning is still locked, so selecting it prints an error and the scene stays on the
        // packs.
        Assert.StartsWith($"error: Pagelevel#{morning} is not interactable\nscene ws_Dynamic_Pack", Run($"call Pagelevel#{morning}.selectPage", "frames 30", "show"));
        var levels = Run($"call Pagelevel#{IndexOf<Pagelevel>(p => p.title.text == "Dawn")}.selectPage", "frames 30", "show");
        Assert.StartsWith("scene ws_Dynamic_Level", levels);
        Assert.Contains("LevelSelectController/title: Dawn", levels);

        Assert.StartsWith("scene ws_Dynamic_Pack", Run("call LevelSelectController.back", "frames 30", "show"));
        Assert.StartsWith("scene ws_Dynamic_Start", Run("call PackController.back", "frames 30", "show"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PackProgressCountsTheCurrentPackAndLocksLaterOnes()
    {
        ThemeManager.LoadPackScene();
        Run("frames 2");
        var locked = Find<Pagelevel>(IndexOf<Pagelevel>(p => p.title.text == "Morning"));
        // A locked pack shows no tick sprite and no progress text.
        Assert.NotSame(locked.gou, locked.finishim.sprite);
        Assert.Equal("", locked.Tf.text);

        GameDataManager.getInstance().SetLatestLevel(6);
        ThemeManager.LoadPackScene();
        var packs = Run("frames 2", "show");
        var dawn = Find<Pagelevel>(IndexOf<Pagelevel>(p => p.title.text == "Dawn"));
        Assert.Same(dawn.gou, dawn.finishim.sprite);
        Assert.True(dawn.GetComponent<CanvasGroup>().interactable);
        // With latest level 6 the current pack has one solved level, level 5, so its row shows 1
        // of 4, while Dawn is finished and gets the tick.
        Assert.Contains("<color=#ffd500>1</color><color=#FFFFFF>/4</color>", packs);
    }

    [Fact]
    public void LevelsShowNotSolvedAndLockedAndOpenTheChosenLevel()
    {
        Run("call StartController.play", "frames 60", "call PauseAnds.ClickChapter", "frames 30");
        // On a new save only the first level is open, and the rest of the pack is locked.
        Assert.Equal(new[] { "LEVEL 1 Not Solved", "LEVEL 2 Locked", "LEVEL 3 Locked", "LEVEL 4 Locked" }, Levels());

        var game = Run("call Guanlevel#0.guanbtn", "frames 60", "show");
        Assert.Contains("GameController/title: Level 1", game);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LevelsBelowTheLatestAreSolvedAndReplayable()
    {
        GameDataManager.getInstance().SetLatestLevel(6);
        // Pack 1 holds levels 5 to 8, as the rows below show; with latest level 6, level 5 is
        // solved and level 6 is the next one to play.
        ShareClass.Pack = 1;
        ThemeManager.LoadLevelScene();
        Run("frames 2");
        Assert.Equal(new[] { "LEVEL 5 Solved", "LEVEL 6 Not Solved", "LEVEL 7 Locked", "LEVEL 8 Locked" }, Levels());

        // Row 0 is level 5 here, so opening it shows that a solved level can be replayed.
        Assert.Contains("GameController/title: Level 5", Run("call Guanlevel#0.guanbtn", "frames 60", "show"));
    }
}
