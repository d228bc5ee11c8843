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
/// J27 sign-in and sync against the server stand-in, J28 ask a friend, J31 the update prompt and
/// J32 the reminders, from the start.
/// </summary>
public class WordCrossServicesTests : GameTest
{
    const string NoServer = "http://127.0.0.1:9";

    public WordCrossServicesTests()
    {
        ServerSetting.Address = NoServer;
    }

    void Start() { Boot(); Run("frames 120"); }

    void Relaunch() { Restart(); ServerSetting.Address = NoServer; }

    [Fact]
    public void J27_FirstLoginPaysSyncStoresTheProgressAndANewPhoneGetsItBack()
    {
        var dir = Path.Combine(SaveFolder, "server");
        var server = BootTests.StartServer(dir);
        var address = ServerSetting.Address;
        try
        {
            Start();
            GameDataManager.getInstance().SetLatestLevel(3);
            Run("call PauseAnds.Opentn", "frames 30", "call PauseAnds.OnFacebookBtnClick", "frames 60");
            Assert.Equal(FB.LocalUserId, GameDataManager.getInstance().GetLoginId());
            Assert.Equal(600, CoinRecorder.coin);                     // 500 + the config's 100
            Engine.Pause(true);
            Run("frames 30");
            var stored = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "users.json")))[FB.LocalUserId];
            Assert.Equal(3, (int)stored["level_us"]);
            Assert.Equal(600, (int)stored["coins"]);

            Run("call PauseAnds.OnFacebookBtnClick", "frames 30", "call SelectDialog.OnButtonClick true", "frames 30");
            Assert.False(FacebookModel.Instance.IsLogin);

            PlayerPrefs.DeleteAll();                                   // another phone
            Restart();
            ServerSetting.Address = address;
            Run("frames 120");
            Run("call ModeSeleceController.OnWordScapeClick", "frames 60");
            Assert.Equal(1, GameDataManager.getInstance().GetLatestLevel());
            Run("call FBButton.OnFacebookBtnClick", "frames 60");
            Assert.Equal(3, GameDataManager.getInstance().GetLatestLevel());
            Assert.Equal(700, CoinRecorder.coin);                     // the stored 600 + its first login
        }
        finally { server.Kill(true); server.WaitForExit(); }
    }

    [Fact]
    public void J28_AskAFriendBuildsThePuzzlePictureAndSharesIt()
    {
        Start();
        Run("call StartController.play", "frames 120", "call GameHelper#1.skip", "frames 30",
            "press LetterBtn#1", "enter LetterBtn#0", "enter LetterBtn#2", "release", "frames 120");  // TEA, across at the top
        Run("call PauseAnds.Opentn", "frames 30", "call GameController.OnAskFriendBtnClcik", "frames 2");
        const string builder = "com.zb.askfriendimage.AskFriendImageBuilder";
        Assert.Contains("new " + builder + "(1, UnityEngine.AndroidJavaObject, 3, 3, 3)", Device.Lines);
        foreach (var call in new[] { "setTableItem(0, 0, T)", "setTableItem(2, 0, A)", "setTableItemSpecial(1, 1)", "setTableItemNotFound(2, 2)", "setKeyChar(2, A)" })
            Assert.Contains(builder + "." + call, Device.Lines);
        var picture = Path.Combine(SaveFolder, "share_temp.jpg");
        Assert.Equal("share image " + picture + " subject \"Help me out on WordConnect!\" text \"AskFriendContent\"", Device.Lines.Last());
        Assert.True(File.Exists(picture));
        Assert.Equal(Vector3.zero, Find<PauseAnds>().transform.localScale);
    }

    [Fact]
    public void J31_AConfigAskingForAnUpdateOpensUpdateDialogWhoseButtonsAct()
    {
        var config = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "wordScape/Config/cross_config.json")));
        config["update"]["type"] = 1;
        config["update"]["current_version"] = 2;                       // one ahead: a suggested update
        File.WriteAllText(Path.Combine(SaveFolder, "cross_config"), config.ToJsonString());
        Start();
        var shown = Run("show");
        Assert.Contains("Canvas/UpdateDialog(Clone)/TitleText: New version", shown);
        Assert.Contains("Canvas/UpdateDialog(Clone)/MsgText: A new version is available.\\nUpdate now?", shown);
        Assert.DoesNotContain("MultiplyWheel", shown);                // the home waits for the answer

        Run("call UpdateDialog.OnButtonClick true", "frames 30");
        Assert.Equal("OpenURL market://details?id=com.example.wordpuzzle", Device.Lines.Last());
        var home = Run("call UpdateDialog.OnButtonClick false", "frames 60", "show");
        Assert.DoesNotContain("UpdateDialog", home);
        Assert.Contains("MultiplyWheel", home);                    // then the daily reward
    }

    [Fact]
    public void J32_PauseSchedulesTheRemindersAndTheNextStartCancelsThem()
    {
        Start();
        NotificationManager.Scheduled.Clear();
        Engine.Pause(true);
        var reminders = NotificationManager.Scheduled.Cast<NotificationParams>().ToList();
        Assert.Equal(new[] { 1, 2 }, reminders.Select(n => n.Id));
        Assert.Equal(new[] { TimeSpan.FromHours(48), TimeSpan.FromHours(72) }, reminders.Select(n => n.Delay));
        Assert.Contains("com.zb.notificationview.FloatNotificationManager.send(2, 2, notification_puzzle_try, play, 259200000)", Device.Lines);

        Relaunch();
        Run("frames 2");
        Assert.Contains("com.zb.notificationview.FloatNotificationManager.cancelAllSystemNotification()", Device.Lines);
    }
}
