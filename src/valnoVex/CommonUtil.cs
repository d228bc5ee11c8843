using System;
using System.Collections.Generic;
using System.IO;
using TORVONO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace valnoVex
{
    /// <summary>
    /// Helpers shared by both modes: analytics, device facts, the store page, screen captures,
    /// sharing and e-mail (all through the engine's device side), and small conversions.
    /// </summary>
    public static class CommonUtil
    {
        /// <summary>
        /// Stand-in values for what only the phone can tell (see GetPackageName, GetVersionCode,
        /// GetISOCountryCode).
        /// </summary>
        private const int VERSION_CODE = 1;
        private const string COUNTRY_CODE = "us";

        public static Dictionary<string, string> getDictionary(string key, string value)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add(key, value);
            return dictionary;
        }

        /// <summary>
        /// Writes the event to the debug log and, when flurry is true, sends it to analytics.
        /// keyValues are parameter names and values in turn: key1, value1, key2, value2.
        /// </summary>
        public static void FlurryAndLog(bool flurry, string eventName, params string[] keyValues)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                parameters[keyValues[i]] = keyValues[i + 1];
            }
            Debugger.Log("event " + eventName + " " + string.Join(",", keyValues));
            if (!flurry)
            {
                return;
            }
            if (parameters.Count == 0)
            {
                SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent(eventName);
            }
            else
            {
                SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters(eventName, parameters);
            }
        }

        /// <summary>
        /// The phone's country, lower case as the SIM reports it. Stand-in: no phone here, so it is
        /// always "us"; runs repeat, and the config's country lists (lower case) can name it.
        /// </summary>
        public static string GetISOCountryCode()
        {
            return COUNTRY_CODE;
        }

        public static string GetDeviceModel()
        {
            return SystemInfo.deviceModel;
        }

        /// <summary>
        /// The app's package name (the engine's Application.identifier).
        /// </summary>
        public static string GetPackageName()
        {
            return Application.identifier;
        }

        /// <summary>
        /// The installed build's version code. Stand-in: a fixed 1, the first build; the update
        /// config's current_version is compared with it.
        /// </summary>
        public static int GetVersionCode()
        {
            return VERSION_CODE;
        }

        /// <summary>
        /// Opens the store page of the app with that package name.
        /// </summary>
        public static void OpenAppInMarket(string packageName)
        {
            Application.OpenURL("market://details?id=" + packageName);
        }

        /// <summary>
        /// Reads the whole screen into a JPG under persistentDataPath and returns its path. Call it
        /// after the frame is drawn (from a coroutine after WaitForEndOfFrame).
        /// </summary>
        public static string ScreenCapture(string fileName)
        {
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            string path = Path.Combine(Application.persistentDataPath, fileName);
            File.WriteAllBytes(path, texture.EncodeToJPG());
            return path;
        }

        /// <summary>
        /// Hands the image to the phone's share sheet, with a subject and a text.
        /// </summary>
        public static void ShareImage(string imagePath, string subject, string text)
        {
            Device.Log("share image " + imagePath + " subject \"" + subject + "\" text \"" + text + "\"");
        }

        /// <summary>
        /// Opens an e-mail to the addresses with the image attached.
        /// </summary>
        public static void ShareImageByEmail(string imagePath, string[] to, string subject, string body)
        {
            Device.Log("e-mail to " + string.Join(";", to) + " subject \"" + subject + "\" attachment " + imagePath
                + " body \"" + body.Replace("\r", "").Replace("\n", "\\n") + "\"");
        }

        /// <summary>
        /// A board cell that no word covers holds '\0'.
        /// </summary>
        public static bool IsCharEmpty(char c)
        {
            return c == '\0';
        }

        /// <summary>
        /// A countdown as "mm:ss", or "h:mm:ss" from one hour up; e.g. 75 gives "01:15".
        /// </summary>
        public static string ConvertToTimeStr(int seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(seconds);
            if (time.TotalHours >= 1)
            {
                return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
            }
            return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }

        /// <summary>
        /// True when at most maxCount UI graphics lie under the pointer. A press on a letter hits
        /// the letter and what it sits on; anything more means a panel covers it, and the press
        /// belongs to that panel.
        /// </summary>
        public static bool CheckGuiRaycastObjects(EventSystem eventSystem, GraphicRaycaster graphicRaycaster, int maxCount)
        {
            PointerEventData data = new PointerEventData(eventSystem);
            data.pressPosition = Input.mousePosition;
            data.position = Input.mousePosition;

            List<RaycastResult> results = new List<RaycastResult>();
            graphicRaycaster.Raycast(data, results);
            return results.Count <= maxCount;
        }
    }
}
