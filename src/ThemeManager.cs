/*
 * Keeps the chosen visual theme in PlayerPrefs and loads the matching variant of each scene.
 * GetCurrentTheme reads the stored index, writes a default on first use and tells the Android
 * notification plugin the theme once per process. Every Load method goes through it, and
 * ReloadScene maps the active scene to its family so that a theme change takes effect in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using valnoVex;
using Model;

public class ThemeManager
{
    private static bool hasUpdateThemeForNotification;

    /// <summary>
    /// Stored indices are 1 for Dynamic and 0 otherwise; GetTheme maps any index other than 1 back
    /// to Space.
    /// </summary>
    private static int GetThemeIndex(Theme theme)
    {
        if (theme == Theme.Dynamic)
            return 1;
        return 0;
    }

    private static Theme GetTheme(int index)
    {
        if (index == 1)
            return Theme.Dynamic;
        return Theme.Space;
    }

    public static Theme GetCurrentTheme()
    {
        // First-time users default to Dynamic and others to Space. The default is written at once,
        // so it stays fixed after IsFirstIn turns false.
        int defaultThemeIndex = GameDataManager.getInstance().IsFirstIn() ? 1 : 0;
        if (!PlayerPrefs.HasKey(PlayPrefConstant.KEY_CURRENT_THEME))
        {
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_CURRENT_THEME, defaultThemeIndex);
        }

        // The fallback in GetInt matches the default already written above.
        int themeIndex = PlayerPrefs.GetInt(PlayPrefConstant.KEY_CURRENT_THEME, defaultThemeIndex);
        UpdateThemeForNotification(themeIndex);
        return GetTheme(themeIndex);
    }

    /// <summary>
    /// Sends the theme to the Android notification plugin once per process, and again when
    /// SetCurrentTheme stores a new choice.
    /// </summary>
    public static void UpdateThemeForNotification(int theme)
    {
        // The static flag makes later calls no-ops until SetCurrentTheme clears it.
        if (hasUpdateThemeForNotification) return;
        hasUpdateThemeForNotification = true;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass jcForWordFloatNotificationManager = new AndroidJavaClass("com.zb.notificationview.FloatNotificationManager");
        // The activity and the theme index are passed as the two arguments to the plugin's static
        // setCurrentTheme.
        jcForWordFloatNotificationManager.CallStatic("setCurrentTheme", new object[] { jo, theme });
    }

    public static void SetCurrentTheme(Theme theme)
    {
        PlayerPrefs.SetInt(PlayPrefConstant.KEY_CURRENT_THEME, GetThemeIndex(theme));
        hasUpdateThemeForNotification = false;
        // The first call sends the new index; the repeated call returns at once because the flag
        // has been set again.
        UpdateThemeForNotification(theme == Theme.Dynamic ? 1 : 0);
        UpdateThemeForNotification(theme == Theme.Dynamic ? 1 : 0);
    }

    public static void LoadGameScene()
    {
        Theme theme = GetCurrentTheme();
        switch (theme)
        {
            case Theme.Space:
                SceneManager.LoadScene("ws_Game");
                break;

            case Theme.Dynamic:
                // A ShareClass.level of -1 falls back to the latest level, and the background info
                // of that level's pack picks the light or the dark scene.
                int pack
                    = LevelManager.Instance.GetPackByLevel(ShareClass.level == -1 ? GameDataManager.getInstance().GetLatestLevel() : ShareClass.level);
                if (DynamicBgManager.GetBgInfoByPack(pack).isLightTheme)
                {
                    SceneManager.LoadScene("ws_Dynamic_Game_Light");
                }
                else
                {
                    SceneManager.LoadScene("ws_Dynamic_Game_Dark");
                }
                break;
        }
    }

    public static void LoadLevelScene()
    {
        switch (GetCurrentTheme())
        {
            case Theme.Space:
                SceneManager.LoadScene("ws_Level");
                break;
            case Theme.Dynamic:
                SceneManager.LoadScene("ws_Dynamic_Level");
                break;
        }
    }

    public static void LoadPackScene()
    {
        switch (GetCurrentTheme())
        {
            case Theme.Space:
                SceneManager.LoadScene("ws_Pack");
                break;
            case Theme.Dynamic:
                SceneManager.LoadScene("ws_Dynamic_Pack");
                break;
        }
    }

    public static void LoadStartScene()
    {
        switch (GetCurrentTheme())
        {
            case Theme.Space:
                SceneManager.LoadScene("ws_Start");
                break;
            case Theme.Dynamic:
                SceneManager.LoadScene("ws_Dynamic_Start");
                break;
        }
    }

    public static void ReloadScene()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // Scenes outside these four families are left as they are.
        if (sceneName == ("ws_Game") || sceneName == ("ws_Dynamic_Game_Dark") || sceneName == ("ws_Dynamic_Game_Light"))
            ThemeManager.LoadGameScene();
        else if (sceneName == ("ws_Level") || sceneName == ("ws_Dynamic_Level"))
            ThemeManager.LoadLevelScene();
        else if (sceneName == ("ws_Pack") || sceneName == ("ws_Dynamic_Pack"))
            ThemeManager.LoadPackScene();
        else if (sceneName == ("ws_Start") || sceneName == ("ws_Dynamic_Start"))
            ThemeManager.LoadStartScene();
    }

    public enum Theme
    {
        Space,
        Dynamic,
    }
}
