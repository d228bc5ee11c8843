using System.IO;
using System.Linq;
using Model;
using UnityEngine;
using Xunit;

/// <summary>
/// J23-J26: the word-cross settings menu (PauseAnds) and what it opens (help, language, theme), and
/// the rating prompt, from the start on the shipped US and DE levels.
/// </summary>
public class WordCrossSettingsTests : GameTest
{
    const string NoServer = "http://127.0.0.1:9";

    public WordCrossSettingsTests()
    {
        ServerSetting.Address = NoServer;
        Boot();
        Run("frames 120");
    }

    void Relaunch() { Restart(); ServerSetting.Address = NoServer; }

    void PlayLevel1() => Run("call StartController.play", "frames 120", "call GameHelper#1.skip", "frames 30");

    void ChooseLanguage(string language) => Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.LanguageBtnClick", "frames 30",
        "call LanguageDialog.OnItemClick " + language, "call LanguageDialog.Dismiss", "frames 60");

    [Fact]
    public void J23_PauseMenuOpensAndClosesKeepsTheSoundSettingShowsHelpAndLeadsToItsScenes()
    {
        PlayLevel1();
        var pause = Find<PauseAnds>();
        Run("call PauseAnds.Opentn", "frames 30");
        Assert.True(pause.IsShowing);
        Assert.Equal(Vector3.one, pause.transform.localScale);
        Run("call PauseAnds.sound", "call PauseAnds.guan", "frames 30");
        Assert.False(pause.IsShowing || pause.soundobj.activeSelf);
        Assert.Equal(Vector3.zero, pause.transform.localScale);

        Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.Help", "frames 60");
        Assert.NotNull(Find<GameHelper>(1));                         // the help pages, over the board
        Run("call GameHelper#1.skip", "frames 30");

        Assert.StartsWith("scene ws_Dynamic_Start", Run("call PauseAnds.ClickHome", "frames 60", "show"));
        Assert.StartsWith("scene ws_Dynamic_Level", Run("call StartController.play", "frames 60", "call PauseAnds.ClickChapter", "frames 60", "show"));
        Relaunch();
        Run("frames 120", "call ModeSeleceController.OnWordScapeClick", "frames 60");
        Assert.False(Find<PauseAnds>().soundobj.activeSelf);          // still off after a restart
        Assert.StartsWith("scene ws_Dynamic_Level", Run("call StartController.play", "frames 60", "call PauseAnds.quit", "frames 60", "show"));
    }

    [Fact]
    public void J23_RateShareAndSupportMailReachTheDeviceWithWhatTheySend()
    {
        PlayLevel1();
        Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.rate", "call PauseAnds.OnShareBtnClcik", "frames 2",
            "call PauseAnds.Connect", "frames 30");
        Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.example.wordpuzzle", Device.Lines);
        Assert.True(GameDataManager.getInstance().IsRate());
        var capture = Path.Combine(SaveFolder, "unityWordFindScreenCapture.jpg");
        Assert.Contains("share image " + capture + " subject \"WordFind\" text \"AskFriendContent\"", Device.Lines);
        Assert.True(File.Exists(capture));
        var mail = Device.Lines.Single(l => l.StartsWith("e-mail to support@mail.example subject \"Game Support\" attachment "));
        Assert.Contains("\\nLevel Language:us\\nLevel:1\\n", mail);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J24_LanguageDialogSwitchesTheLevelBonusWordsMeaningsAndTextsToGermanAndBack()
    {
        PlayLevel1();
        Run("press LetterBtn#0", "enter LetterBtn#1", "enter LetterBtn#2", "release", "frames 120");  // ETA, a bonus word
        ChooseLanguage("DE");
        var de = Run("press LetterBtn#0", "enter LetterBtn#1", "release", "show");
        Assert.Equal("TRO", string.Concat(Enumerable.Range(0, 3).Select(i => Find<LetterBtn>(i).tvalue)));
        Assert.Contains("tishi/Text: Falsche Wortlänge", de);
        Assert.DoesNotContain("BonusWordText: ETA", de);
        Object.Instantiate(Find<GameController>().wordDefinationDialogPrefab).Show("TOR", "TOR");
        Assert.Contains("Große Tür in einer Mauer oder einem Zaun.", Run("show"));

        ChooseLanguage("US");
        var us = Run("show");
        Assert.Equal("ETA", string.Concat(Enumerable.Range(0, 3).Select(i => Find<LetterBtn>(i).tvalue)));
        Assert.Contains("BonusWordText: ETA", us);
        Assert.Equal(LanguageType.US, GameDataManager.getInstance().languageType);
    }

    [Fact]
    public void J25_ThemeDialogKeepsTheChoiceAndReloadsTheSceneInThatTheme()
    {
        PlayLevel1();
        Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.OnThemeBtnClick", "frames 30",
            "call ThemeSelectDialog.OnSpaceThemeClick", "call ThemeSelectDialog.Dismiss", "frames 60");
        Assert.StartsWith("scene ws_Game\nGameController/title: Level 1", Run("show"));
        Assert.Equal(ThemeManager.Theme.Space, ThemeManager.GetCurrentTheme());

        Run("call PauseAnds.ClickHome", "frames 60", "call PauseAnds.Opentn", "frames 30", "call PauseAnds.OnThemeBtnClick", "frames 30",
            "call ThemeSelectDialog.OnDynamicThemeClick", "call ThemeSelectDialog.Dismiss", "frames 60");
        Assert.StartsWith("scene ws_Dynamic_Start", Run("show"));
        Relaunch();
        Assert.Equal(ThemeManager.Theme.Dynamic, ThemeManager.GetCurrentTheme());
    }

    [Fact]
    public void J26_LikeAppDialogAsksAtTheConfigsLevelsAndRatingPaysItsBonusOnce()
    {
        Run("call StartController.OnLevelTestButtonClick 4", "call StartController.play", "frames 120");   // level 5: first_show_level
        var like = Find<LikeAppDialog>();
        Assert.True(like.IsShowing);
        Run("call LikeAppDialog.OnNoClick", "frames 30");
        Assert.False(like.IsShowing || like.gameObject.activeSelf || rate.Instance.IsShowing);

        Run("call PauseAnds.ClickHome", "frames 60", "call StartController.OnLevelTestButtonClick 2", "call StartController.play", "frames 120");
        Assert.True(Find<LikeAppDialog>().IsShowing);                 // level 7: other_country_add_level
        var shown = Run("call LikeAppDialog.OnYesClick", "frames 30", "show");
        Assert.Contains("rate/contenttext: Give us a five star", shown);  // the bonus mode
        int coins = CoinRecorder.coin;
        Run("call rate.ratebtn", "frames 60");
        Assert.Equal(coins + 200, CoinRecorder.coin);
        Assert.False(rate.Instance.IsShowing);

        Run("call PauseAnds.ClickHome", "frames 60", "call StartController.OnLevelTestButtonClick 1", "call StartController.play", "frames 120");
        Assert.False(Find<LikeAppDialog>().IsShowing);                // level 8 asks no more once rated
    }
}
