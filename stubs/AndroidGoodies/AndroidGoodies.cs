// Stands in for the Android helper asset (namespace DeadMosquito.AndroidGoodies), with the members
// that src/ShareClass.cs, src/MoreGame.cs and src/ShezhiPanl.cs call. The device is not reached:
// the stand-in's phone is an Android device (Application.platform) with no other app installed, and
// each call writes one device log line saying what it was asked.
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
    public static class AndroidUtils
    {
        /// <summary>True when not running on Android (the Android calls are then skipped).</summary>
        public static bool IsNotAndroidCheck()
        {
            bool notAndroid = Application.platform != RuntimePlatform.Android;
            Device.Log("android: is not Android? " + notAndroid);
            return notAndroid;
        }

        /// <summary>No other app is installed on the stand-in's phone.</summary>
        public static bool IsPackageInstalled(string package)
        {
            Device.Log("android: is " + package + " installed? no");
            return false;
        }
    }

    public static class AndroidShare
    {
        public static void SendEmail(string[] recipients, string subject, string body, bool withChooser = true, string chooserTitle = "")
        {
            Device.Log("android: send e-mail to " + string.Join(",", recipients ?? new string[0]) + " subject \"" + subject
                       + "\" body \"" + body + "\"" + (withChooser ? " with chooser \"" + chooserTitle + "\"" : ""));
        }
    }
}
