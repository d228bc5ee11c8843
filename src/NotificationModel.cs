/*
 * Schedules reminder notifications when the app pauses or quits, or when player data is saved,
 * rebuilding each message from the latest level's state. Notify reads that level, swaps two of its
 * letters, picks the shortest unfinished puzzle, and sends a level reminder and a puzzle reminder.
 * Each reminder goes both to the SimpleAndroidNotifications manager and to a static Java "send"
 * method. NotifyDailyReward sends a third, separate reminder.
 */
using UnityEngine;
using System;
using Assets.SimpleAndroidNotifications;
using Model;
using Language;
using valnoVex;

//通知模型
public class NotificationModel : SingletonMono<NotificationModel>
{
    static readonly string title = "WordConnect";

    const string ANDROID_CLASS = "com.zb.notificationview.FloatNotificationManager";

    /// <summary>
    /// Each reminder kind has its own id (1, 2, 3), while the level and puzzle reminders share type
    /// 2.
    /// </summary>
    const int NTF_LEVEL_ID = 1;
    const int NTF_LEVEL_TYPE = 2;
    const int NTF_PUZZLE_ID = 2;
    const int NTF_PUZZLE_TYPE = 2;
    const int NTF_DAILY_REWARD_ID = 3;
    const int NTF_DAILY_REWARD_TYPE = 3;

    /// <summary>
    /// Indices 0, 1 and 2 are read for the level, puzzle and daily reward messages, so this order
    /// must stay.
    /// </summary>
    string[] messageFormatKey = {
        "notification_level_play",
        "notification_puzzle_try",
        "notification_daily_reward",
    };

    public NotificationModel()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Runs only when the app goes to the background, not when it resumes.
        if (pauseStatus)
        {
            //暂停
            Notify();
        }
    }

    void OnApplicationQuit()
    {
        Notify();
    }

    public void Notify()
    {
        Debug.Log("Notify");

        LevelItem levelItem = LevelManager.Instance.ReadLevel(GameDataManager.getInstance().GetLatestLevel());
        // The letters are taken from the level as first read, before the ref call below may
        // replace levelItem with saved play data.
        string words1 = RandomWords(levelItem.words); //交换两个随机字母
        GameDataManager.getInstance().GetLastPlayData(ref levelItem, false);
        // Sorting by ascending puzzle length makes Find return the shortest unfinished puzzle;
        // with lengths 5, 3 and 4 where the 3 is finished, the 4 is chosen.
        levelItem.PuzzleItems.Sort(delegate (PuzzleItem item1, PuzzleItem item2)
        {
            return item1.puzzle.Length - item2.puzzle.Length;
        });
        PuzzleItem puzzleItem1 = levelItem.PuzzleItems.Find(delegate (PuzzleItem item)
        {
            return !item.IsFinished;
        });
        // When every puzzle is finished, the shortest puzzle is used instead.
        string puzzle = (puzzleItem1 == null ? levelItem.PuzzleItems[0].puzzle : puzzleItem1.puzzle);

        string text = getPlayText();

        // Each localized format fills its {0} with the scrambled letters or the puzzle; the level
        // reminder fires after 48 hours, the puzzle reminder after 72.
        SendNotification(NTF_LEVEL_ID, NTF_LEVEL_TYPE, string.Format(LanguageService.Instance.GetStringByKey(messageFormatKey[0],string.Empty), words1), text, TimeSpan.FromHours(48));
        SendNotification(NTF_PUZZLE_ID, NTF_PUZZLE_TYPE, string.Format(LanguageService.Instance.GetStringByKey(messageFormatKey[1], string.Empty), puzzle), text, TimeSpan.FromHours(72));

        Debug.Log("Notify end");
    }

    private static string getPlayText()
    {
        string text = LanguageService.Instance.GetStringByKey("PLAY", string.Empty).ToLower();
        return text;
    }

    private static string RandomWords(string words_)
    {
        char[] words = words_.ToCharArray();
        // Unity's int Range excludes its upper bound, so both indices are below Length. The
        // two may also be equal, and then the letters come back unchanged.
        int index1 = UnityEngine.Random.Range(0, words.Length);
        int index2 = UnityEngine.Random.Range(0, words.Length);
        var val = words[index1];
        words[index1] = words[index2];
        words[index2] = val;
        return new string(words);
    }

    private static void SendNotification(int id, int type, string message, string play, TimeSpan delay)
    {
        // Both channels get the same id and delay for one reminder.
        SendNormalNotification(id, message, delay);
        SendFloatNotification(id, type, message, play, delay);
    }

    private static void SendNormalNotification(int id, string message, TimeSpan delay)
    {
        var notificationParams = new NotificationParams
        {
            Id = id,
            Delay = delay,
            Title = title,
            Message = message,
            Ticker = message,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Message,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
    }

    private static void SendFloatNotification(int id, int type, string message, string play, TimeSpan delay)
    {
        Debug.Log("Notify android");
        // The Java side takes the delay in milliseconds, so 48 hours becomes 172800000.
        var timeInMilliseconds = (long)delay.TotalMilliseconds;
        using (var androidJavaClass = new AndroidJavaClass(ANDROID_CLASS))
        {
            androidJavaClass.CallStatic(
                "send",
                id,
                type,
                message,
                play,
                timeInMilliseconds);
        }

        Debug.Log("Notify android end");
    }

    public void CancelAllSystemNotification()
    {
        var androidJavaClass = new AndroidJavaClass(ANDROID_CLASS);
        androidJavaClass.CallStatic(
            "cancelAllSystemNotification");
    }

    internal void OnPlayerDataSaved()
    {
        // Rescheduling after each save keeps the reminder text in step with current progress.
        Notify();//force reset
    }

    public void NotifyDailyReward()
    {
        // This message has no format argument and fires after 24 hours.
        SendNotification(NTF_DAILY_REWARD_ID, NTF_DAILY_REWARD_TYPE, LanguageService.Instance.GetStringByKey(messageFormatKey[2], string.Empty), getPlayText(), TimeSpan.FromHours(24));
    }
}
