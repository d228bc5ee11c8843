/*
 * Drives the word-cross game through typed command strings and checks what the settings menu and
 * its dialogs leave behind: scene changes, saved preferences, coin totals, dialogs shown and lines
 * logged by the device and plugins. Each test boots through Start, usually reaches level 1 through
 * PlayLevel1, then issues Run calls whose "frames N" steps let animations and scene loads finish
 * before any assert reads state. Several tests check state that must outlive a Restart, such as
 * sound, theme and language, or that a fresh PlayerPrefs loses. The sync tests start a local
 * server process and kill it in finally, so it is stopped even when an assert throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using Model;
using UnityEngine;
using Xunit;

/// <summary>
/// J23-J28, J31, J32 from the start: the word-cross settings menu (PauseAnds) and what it opens
/// (help, language, theme, sign-in and sync against the server stand-in), the rating prompt, ask a
/// friend, the update prompt and the reminders, on the shipped US and DE levels.
/// </summary>
public class WordCrossSettingsTests : GameTest
{
    /// <summary>
    /// Boots and waits 120 frames so the start scene is ready before the first command; every test
    /// here calls this first, directly or through PlayLevel1.
    /// </summary>
    void Start() { Boot(); Run("frames 120"); }


    /// <summary>
    /// Opens level 1 from the start scene and skips GameHelper#1's help pages, so the letter
    /// buttons take input as soon as this returns.
    /// </summary>
    void PlayLevel1() { Start(); Run("call StartController.play", "frames 120", "call GameHelper#1.skip", "frames 30"); }

    /// <summary>
    /// Opens the pause menu and its language dialog, picks the item named by language (US or DE)
    /// and dismisses; the closing 60 frames let the board take the new language before the caller
    /// reads letters or texts.
    /// </summary>
    void ChooseLanguage(string language) => Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.LanguageBtnClick", "frames 30",
        "call LanguageDialog.OnItemClick " + language, "call LanguageDialog.Dismiss", "frames 60");

    [Fact]
    public void J23_PauseMenuOpensAndClosesKeepsTheSoundSettingShowsHelpAndLeadsToItsScenes()
    {
        PlayLevel1();
        var pause = Find<PauseAnds>();
        // Opening is checked two ways, IsShowing and a localScale of Vector3.one; closing must
        // bring the scale back to zero.
        Run("call PauseAnds.Opentn", "frames 30");
        Assert.True(pause.IsShowing);
        Assert.Equal(Vector3.one, pause.transform.localScale);
        Run("call PauseAnds.sound", "call PauseAnds.guan", "frames 30");
        Assert.False(pause.IsShowing || pause.soundobj.activeSelf);
        Assert.Equal(Vector3.zero, pause.transform.localScale);

        Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.Help", "frames 60");
        Assert.NotNull(Find<GameHelper>(1));                         // the help pages, over the board
        Run("call GameHelper#1.skip", "frames 30");

        // The "show" dump begins with the active scene's name: ClickHome must lead to the start
        // scene, while ClickChapter, taken from a freshly played level, must lead to the level
        // scene.
        Assert.StartsWith("scene ws_Dynamic_Start", Run("call PauseAnds.ClickHome", "frames 60", "show"));
        Assert.StartsWith("scene ws_Dynamic_Level", Run("call StartController.play", "frames 60", "call PauseAnds.ClickChapter", "frames 60", "show"));
        Restart();
        Run("frames 120");
        Assert.False(Find<PauseAnds>().soundobj.activeSelf);          // still off after a restart
        // The quit button from a played level must land on the same level scene as ClickChapter.
        Assert.StartsWith("scene ws_Dynamic_Level", Run("call StartController.play", "frames 60", "call PauseAnds.quit", "frames 60", "show"));
    }

    [Fact]
    public void J23_RateShareAndSupportMailReachTheDeviceWithWhatTheySend()
    {
        PlayLevel1();
        // Rate, share and support mail are pressed in one go; their effects are read afterward
        // from Device.Lines, the log of requests the game sent to the device.
        Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.rate", "call PauseAnds.OnShareBtnClcik", "frames 2",
            "call PauseAnds.Connect", "frames 30");
        Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.example.wordpuzzle", Device.Lines);
        // Pressing rate must also mark the game as rated in GameDataManager, not only open the
        // store page.
        Assert.True(GameDataManager.getInstance().IsRate());
        var capture = Path.Combine(SaveFolder, "unityWordFindScreenCapture.jpg");
        Assert.Contains("share image " + capture + " subject \"WordFind\" text \"Can you help me with this word puzzle?\"", Device.Lines);
        Assert.True(File.Exists(capture));
        // Single throws if the support mail was logged twice or not at all; its body, with escaped
        // newlines, must name level language us and level 1.
        var mail = Device.Lines.Single(l => l.StartsWith("e-mail to support@mail.example subject \"Game Support\" attachment "));
        Assert.Contains("\\nLevel Language:us\\nLevel:1\\n", mail);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J24_LanguageDialogSwitchesTheLevelBonusWordsMeaningsAndTextsToGermanAndBack()
    {
        PlayLevel1();
        // Finding a bonus word in English first lets the round trip through German be checked
        // against the bonus word list.
        Run("press LetterBtn#0", "enter LetterBtn#1", "enter LetterBtn#2", "release", "frames 120");  // ETA, a bonus word
        ChooseLanguage("DE");
        // Reading TRO instead of ETA from the first three letter buttons shows the level itself
        // changed, not only the labels.
        Assert.Equal("TRO", string.Concat(Enumerable.Range(0, 3).Select(i => Find<LetterBtn>(i).tvalue)));
        // Spells TOR, opens the dictionary and its first entry, and confirms the purchase dialog
        // in between; only then is the German meaning read from the dump.
        Run("press LetterBtn#0", "enter LetterBtn#2", "enter LetterBtn#1", "release", "frames 120",   // TOR
            "call GameController.OnDictionaryBtnClick", "frames 30", "press WordDictionaryItem(Clone)", "release", "frames 30",
            "call PurchaseDialog.OkBtnClick", "frames 60");
        var de = Run("show");
        Assert.Contains("Text1: Große Tür in einer Mauer oder einem Zaun.", de);
        Run("call WordDefinationDialog.Close", "call WordDictionaryDialog.Close", "frames 30");
        // A two-letter drag must give the German wrong-length hint, and the bonus panel shown
        // through Epanl must no longer list the English ETA.
        Assert.Contains("tishi/Text: Falsche Wortlänge", Run("press LetterBtn#0", "enter LetterBtn#1", "release", "show"));
        Assert.DoesNotContain("BonusWordText: ETA", Run("call Epanl!.Show true", "frames 30", "show"));

        // Back in US, the letters, the ETA bonus word found before the switch and the saved
        // languageType must all return, so the find survived the round trip.
        ChooseLanguage("US");
        var us = Run("call Epanl!.Show true", "frames 30", "show");
        Assert.Equal("ETA", string.Concat(Enumerable.Range(0, 3).Select(i => Find<LetterBtn>(i).tvalue)));
        Assert.Contains("BonusWordText: ETA", us);
        Assert.Equal(LanguageType.US, GameDataManager.getInstance().languageType);
    }

    [Fact]
    public void J25_ThemeDialogKeepsTheChoiceAndReloadsTheSceneInThatTheme()
    {
        PlayLevel1();
        // Choosing Space from inside a level must reload the game scene still on level 1, with the
        // theme manager reporting Space.
        Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.OnThemeBtnClick", "frames 30",
            "call ThemeSelectDialog.OnSpaceThemeClick", "call ThemeSelectDialog.Dismiss", "frames 60");
        Assert.StartsWith("scene ws_Game\nGameController/title: Level 1", Run("show"));
        Assert.Equal(ThemeManager.Theme.Space, ThemeManager.GetCurrentTheme());

        // From the start scene the dialog switches back to Dynamic and the start scene must stay;
        // the theme is read again after Restart to show the choice was saved.
        Run("call PauseAnds.ClickHome", "frames 60", "call PauseAnds.Opentn", "frames 30", "call PauseAnds.OnThemeBtnClick", "frames 30",
            "call ThemeSelectDialog.OnDynamicThemeClick", "call ThemeSelectDialog.Dismiss", "frames 60");
        Assert.StartsWith("scene ws_Dynamic_Start", Run("show"));
        Restart();
        Assert.Equal(ThemeManager.Theme.Dynamic, ThemeManager.GetCurrentTheme());
    }

    [Fact]
    public void ThemeChosenInTheDialogReachesTheNotificationPlugin()
    {
        PlayLevel1();
        Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.OnThemeBtnClick", "frames 30",
            "call ThemeSelectDialog.OnSpaceThemeClick", "call ThemeSelectDialog.Dismiss", "frames 60");
        // Last throws if no setCurrentTheme line was logged; the latest such line must carry index
        // 0 after Space was picked.
        Assert.Equal("com.zb.notificationview.FloatNotificationManager.setCurrentTheme(UnityEngine.AndroidJavaObject, 0)",
            Device.Lines.Last(l => l.Contains(".setCurrentTheme(")));
    }

    [Fact]
    public void J26_LikeAppDialogAsksAtTheConfigsLevelsAndRatingPaysItsBonusOnce()
    {
        Start();
        // Per the comments on these lines, each test-button argument is added to the current
        // level: 1 + 4 = 5, then 5 + 2 = 7, then 7 + 1 = 8.
        Run("call StartController.OnLevelTestButtonClick 4", "call StartController.play", "frames 120");   // level 5: first_show_level
        var like = Find<LikeAppDialog>();
        Assert.True(like.IsShowing);
        Run("call LikeAppDialog.OnNoClick", "frames 30");
        // No must close the dialog entirely and must not fall through to the rate dialog.
        Assert.False(like.IsShowing || like.gameObject.activeSelf || rate.Instance.IsShowing);

        Run("call PauseAnds.ClickHome", "frames 60", "call StartController.OnLevelTestButtonClick 2", "call StartController.play", "frames 120");
        Assert.True(Find<LikeAppDialog>().IsShowing);                 // level 7: other_country_add_level
        var shown = Run("call LikeAppDialog.OnYesClick", "frames 30", "show");
        Assert.Contains("rate/contenttext: Give us a five star", shown);  // the bonus mode
        int coins = CoinRecorder.coin;
        // In the bonus mode, ratebtn must pay exactly 200 coins on top of whatever was held and
        // close the rate dialog.
        Run("call rate.ratebtn", "frames 60");
        Assert.Equal(coins + 200, CoinRecorder.coin);
        Assert.False(rate.Instance.IsShowing);

        Run("call PauseAnds.ClickHome", "frames 60", "call StartController.OnLevelTestButtonClick 1", "call StartController.play", "frames 120");
        // Once rated, the prompt must not come back on the next level that would otherwise ask.
        Assert.False(Find<LikeAppDialog>().IsShowing);                // level 8 asks no more once rated
    }

    [Fact]
    public void J27_FirstLoginPaysSyncStoresTheProgressAndANewPhoneGetsItBack()
    {
        // The server keeps its users in users.json under this folder, and the test reads that file
        // directly to see what sync stored.
        var dir = Path.Combine(SaveFolder, "server");
        var server = BootTests.StartServer(dir);
        // The address is kept so it can be set again after Restart, letting the new session reach
        // the same server.
        var address = ServerSetting.Address;
        try
        {
            Start();
            GameDataManager.getInstance().SetLatestLevel(3);
            // A sign-in at level 3 must record the social user id as the login id and pay the
            // first-login bonus.
            Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.OnFacebookBtnClick", "frames 60");
            Assert.Equal(FB.LocalUserId, GameDataManager.getInstance().GetLoginId());
            Assert.Equal(600, CoinRecorder.coin);                     // 500 + the config's 100
            // Progress is checked after pausing the app and letting 30 frames pass; the stored
            // entry must hold level_us 3 and 600 coins.
            Engine.Pause(true);
            Run("frames 30");
            var stored = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "users.json")))[FB.LocalUserId];
            Assert.Equal(3, (int)stored["level_us"]);
            Assert.Equal(600, (int)stored["coins"]);

            // A second press while signed in goes through SelectDialog, and answering true must
            // sign out.
            Run("call PauseAnds.OnFacebookBtnClick", "frames 30", "call SelectDialog.OnButtonClick true", "frames 30");
            Assert.False(FacebookModel.Instance.IsLogin);

            // With PlayerPrefs cleared and the game restarted the phone starts at level 1; signing
            // in then must restore level 3 and add a first-login bonus to the stored coins.
            PlayerPrefs.DeleteAll();                                   // another phone
            Restart();
            ServerSetting.Address = address;
            Run("frames 120");
            Assert.Equal(1, GameDataManager.getInstance().GetLatestLevel());
            Run("call FBButton.OnFacebookBtnClick", "frames 60");
            Assert.Equal(3, GameDataManager.getInstance().GetLatestLevel());
            Assert.Equal(700, CoinRecorder.coin);                     // the stored 600 + its first login
        }
        finally { server.Kill(true); server.WaitForExit(); }
    }

    [Fact]
    public void SignInAgainWhileTheSocialSessionIsOpenReachesTheServer()
    {
        Start();
        Run("call FBButton.OnFacebookBtnClick", "frames 60");        // signed in, but no server answers
        Assert.True(FB.IsLoggedIn);
        Assert.False(GameDataManager.getInstance().IsLogined());
        // The server starts only after the first sign-in found none, so the second press must
        // carry the still-open social session on to the server.
        var server = BootTests.StartServer(Path.Combine(SaveFolder, "server"));
        try
        {
            Run("call FBButton.OnFacebookBtnClick", "frames 60");
            Assert.Equal(FB.LocalUserId, GameDataManager.getInstance().GetLoginId());
            Assert.Equal(600, CoinRecorder.coin);                     // 500 + the first login's 100
            // The sign-in button must be clickable again once the server has answered.
            Assert.True(Find<FBButton>().GetComponent<UnityEngine.UI.Button>().interactable);
        }
        finally { server.Kill(true); server.WaitForExit(); }
    }

    [Fact]
    public void J28_AskAFriendBuildsThePuzzlePictureAndSharesIt()
    {
        PlayLevel1();
        Run("press LetterBtn#1", "enter LetterBtn#0", "enter LetterBtn#2", "release", "frames 120");  // TEA, across at the top
        // Ask a friend is pressed with the pause menu open; two frames are enough for the builder
        // lines to be logged.
        Run("call PauseAnds.Opentn", "frames 30", "call GameController.OnAskFriendBtnClcik", "frames 2");
        const string builder = "com.zb.askfriendimage.AskFriendImageBuilder";
        Assert.Contains("new " + builder + "(1, UnityEngine.AndroidJavaObject, 3, 3, 3)", Device.Lines);
        // Each cell kind the board holds (found letter, special cell, not-found cell, key
        // character) must show up as its own builder call with its grid position.
        foreach (var call in new[] { "setTableItem(0, 0, T)", "setTableItem(2, 0, A)", "setTableItemSpecial(1, 1)", "setTableItemNotFound(2, 2)", "setKeyChar(2, A)" })
            Assert.Contains(builder + "." + call, Device.Lines);
        var picture = Path.Combine(SaveFolder, "share_temp.jpg");
        // The share must be the very last device line and its picture must exist on disk; the
        // pause menu must also end scaled to zero.
        Assert.Equal("share image " + picture + " subject \"Help me out on WordConnect!\" text \"Can you help me with this word puzzle?\"", Device.Lines.Last());
        Assert.True(File.Exists(picture));
        Assert.Equal(Vector3.zero, Find<PauseAnds>().transform.localScale);
    }

    [Fact]
    public void J31_AConfigAskingForAnUpdateOpensUpdateDialogWhoseButtonsAct()
    {
        // The shipped config is copied into SaveFolder as cross_config with its update block
        // changed; the test expects the game to read this saved copy at boot.
        var config = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "wordScape/Config/cross_config.json")));
        config["update"]["type"] = 1;
        config["update"]["current_version"] = 2;                       // one ahead: a suggested update
        File.WriteAllText(Path.Combine(SaveFolder, "cross_config"), config.ToJsonString());
        Start();
        var shown = Run("show");
        Assert.Contains("Canvas/UpdateDialog(Clone)/TitleText: New version", shown);
        Assert.Contains("Canvas/UpdateDialog(Clone)/MsgText: A new version is available.\\nUpdate now?", shown);
        Assert.DoesNotContain("MultiplyWheel", shown);                  // the home waits for the answer

        // True must open the store through a market URL; false must then close the dialog, and
        // only after that does the daily-reward wheel appear.
        Run("call UpdateDialog.OnButtonClick true", "frames 30");
        Assert.Equal("OpenURL market://details?id=com.example.wordpuzzle", Device.Lines.Last());
        var home = Run("call UpdateDialog.OnButtonClick false", "frames 60", "show");
        Assert.DoesNotContain("UpdateDialog", home);
        Assert.Contains("MultiplyWheel", home);                         // then the daily reward
    }

    [Fact]
    public void J31_AnOtherAppUpdateWithNoAppIdShowsNothingAndTheHomeGoesOn()
    {
        var config = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "wordScape/Config/cross_config.json")));
        config["update"]["type"] = 4;                                  // its "anotherapp" is empty
        File.WriteAllText(Path.Combine(SaveFolder, "cross_config"), config.ToJsonString());
        // With type 4 and no app id nothing is shown, and the home must still go on to the daily
        // reward instead of waiting.
        Start();
        var home = Run("show");
        Assert.DoesNotContain("UpdateDialog", home);
        Assert.Contains("MultiplyWheel", home);                         // the daily reward follows
    }

    [Fact]
    public void J32_PauseSchedulesTheRemindersAndTheNextStartCancelsThem()
    {
        Start();
        // Clearing Scheduled first means only the reminders set by this pause are counted.
        NotificationManager.Scheduled.Clear();
        Engine.Pause(true);
        var reminders = NotificationManager.Scheduled.Cast<NotificationParams>().ToList();
        // Exactly two reminders, ids 1 and 2, at 48 and 72 hours; the plugin's send line ends in
        // 259200000 ms, which is 72 × 3600 × 1000, the same 72 hours.
        Assert.Equal(new[] { 1, 2 }, reminders.Select(n => n.Id));
        Assert.Equal(new[] { TimeSpan.FromHours(48), TimeSpan.FromHours(72) }, reminders.Select(n => n.Delay));
        Assert.Contains("com.zb.notificationview.FloatNotificationManager.send(2, 2, Try TEA!, play, 259200000)", Device.Lines);

        Restart();
        // Two frames after a new start are enough for cancelAllSystemNotification to appear in the
        // device log.
        Run("frames 2");
        Assert.Contains("com.zb.notificationview.FloatNotificationManager.cancelAllSystemNotification()", Device.Lines);
    }
}
