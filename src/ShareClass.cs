/*
 * Static shared state and helpers: the current scene, pack and level, a single dialog background
 * kept visible by a count of open dialogs, and actions to rate the game in the store or send a
 * support email. Dialogs must call OnDialogShow and OnDialogDimiss in pairs for the background to
 * hide at the right time.
 */
using System;
using UnityEngine;
using DeadMosquito.AndroidGoodies;
using Model;
using valnoVex;


    public class ShareClass
    {
        //私有静态商店界面背景引用,统一进行背景图的显示和隐藏
        static GameObject _dialogBackground;
        public static GameObject dialogBackground { 
            get { return _dialogBackground; }
            // Assigning a new background resets the open-dialog count, so counts kept for the old
            // background do not carry over.
            set { _dialogCount = 0; _dialogBackground = value; }
        }

        public static GameHelper GameHelper;

        public static string scen;
        public static int Pack,level=-1;
        public static bool Epanlf;
        public static void OnDialogShow()
        {
            _dialogCount++;
            Debug.Log("OnDialogShow" + _dialogCount);
            dialogBackground.SetActive(true);

        }

        public static void OnDialogDimiss()
        {
            Debug.Log("dimiss" + _dialogCount);
            // Hides the background only when the count reaches zero; an extra dismiss clamps the
            // count back to 0 instead of letting it go negative.
            if ((_dialogCount -= 1) <= 0)
            {
                _dialogCount = 0;
                dialogBackground.SetActive(false);
            }
        }
        static int _dialogCount=0;

        public static void rate()
        {
            SoundManager.Instance.playsound(0);
            Singleton<GameDataManager>.getInstance().SetRated();

            // The rating is recorded before the platform check, so it is set even off Android,
            // where no page opens.
            if (AndroidUtils.IsNotAndroidCheck())
                return;
            var clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
            string appPackageName = currentActivity.Call<string>("getPackageName");
            // Uses the Play Store app link when the store package is installed, else the web page
            // for the same package name.
            if(AndroidUtils.IsPackageInstalled("com.android.vending")) 
            {
                Application.OpenURL("market://details?id=" + appPackageName);
            }
            else 
            {
                Application.OpenURL("http://play.google.com/store/apps/details?id=" + appPackageName);
            }
        }

        public static void Email()
        {
            SoundManager.Instance.playsound(0);
        int iLevel;
        // level starts at -1; any value above 0 is used, otherwise the latest level from saved
        // data.
        if (level > 0)
            iLevel = level;
        else
            iLevel = Singleton<GameDataManager>.getInstance().GetLatestLevel();
        string sFacebookId = Singleton<GameDataManager>.getInstance().GetLoginId();
        string sLanguageId = Singleton<GameDataManager>.getInstance().languageType.GetName();
        string sScreenSize = Screen.width + "X" + Screen.height;
        string sDeviceSystemVersion = SystemInfo.operatingSystem;
        string sDeviceName = SystemInfo.deviceModel;
        string sAppVersion = Application.version;
        string sDescription = String.Empty;
        // Ten blank lines leave room for the player to type above the device info block.
        for (int i = 0; i < 10; i++)
            {
                sDescription += Environment.NewLine;
            }
        sDescription += 
            string.Format("Please don't delete the important info below!" + Environment.NewLine +
                "FBID:{0}" + Environment.NewLine +
                "Android Version:{1}" + Environment.NewLine +
                "Model:{2}" + Environment.NewLine +
                "Screen:{3}" + Environment.NewLine +
                "Level Language:{4}" + Environment.NewLine +
                "Level:{5}" + Environment.NewLine +
                "App Version:{6}"
            , sFacebookId, sDeviceSystemVersion, sDeviceName, sScreenSize,sLanguageId,iLevel,sAppVersion);

        RtUtil.mailUs("Game Support", sDescription);
        }
    }
