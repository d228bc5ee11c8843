using System;
using UnityEngine;
using valnoVex;

/// <summary>
/// The word-find rating prompt: when RatePanl shows, and what its buttons do. "rted" is the
/// rated flag that Shangcheng and ShezhiPanl read and write too; once it exists no prompt shows.
/// </summary>
public static class RtUtil
{
    private const string KEY_RATED = "rted";
    private const string SUPPORT_EMAIL = "support@mail.example";

    /// <summary>
    /// The guan just cleared for the first time (GameControl sets it); -1 when none is waiting.
    /// </summary>
    public static int level = -1;

    /// <summary>
    /// Called when a finished level's panels are done. Shows the prompt for a normal player after
    /// a level cleared for the first time while the game is not rated yet; a replayed level (no
    /// new clear) never shows it.
    /// </summary>
    public static void popupDialog()
    {
        int cleared = level;
        level = -1;
        if (cleared < 0 || PlayerPrefs.HasKey(KEY_RATED))
        {
            return;
        }
        showRtDialog(true);
    }

    /// <summary>
    /// Opens the rating panel of the game scene; normal tells a player asked after levels (true)
    /// from one asked elsewhere, such as the shop (false).
    /// </summary>
    public static void showRtDialog(bool normal)
    {
        RatePanl.single.normalflag = normal;
        RatePanl.single.rate();
    }

    /// <summary>
    /// The player agreed to rate: the game counts as rated from now on and the store page opens.
    /// normal is already in RatePanl's analytics event; both kinds of player rate the same way.
    /// </summary>
    public static void rtUs(bool normal)
    {
        PlayerPrefs.SetInt(KEY_RATED, 1);
        PlayerPrefs.Save();
        CommonUtil.OpenAppInMarket(CommonUtil.GetPackageName());
    }

    /// <summary>
    /// Opens an e-mail to support with the subject and body filled in.
    /// </summary>
    public static void mailUs(string subject, string body)
    {
        Application.OpenURL("mailto:" + SUPPORT_EMAIL + "?subject=" + Uri.EscapeDataString(subject)
            + "&body=" + Uri.EscapeDataString(body));
    }
}
