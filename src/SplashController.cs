/*
 * Runs the splash screen. Start picks the background for the current theme, logs the first splash
 * of the app run, migrates saved user data and, on a first launch, sets the language from the
 * system language. The Init coroutine then waits for UpdateApp to load the remote config, or a
 * bundled copy overlaid with a cached one, so GameStrady's strategy is set before the first-launch
 * test groups are drawn from it. It then creates the shared singletons, cancels system
 * notifications, sends user-state analytics and opens the cross mode or the SlectGame scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

using Model;
using wordScape.UI.dialog;
using valnoVex;

using Random = UnityEngine.Random;

public class SplashController : MonoBehaviour
{
    /// <summary>
    /// Static, so the count survives scene reloads within one app run, and the splash event below
    /// is sent only on the first Start.
    /// </summary>
    private static int startCount;

    public Canvas rootCanvas;
    public GameObject spaceBgImage;

    private void Start()
    {
        // With the Dynamic theme, a first launch uses background 1 and later launches use the pack
        // of the latest level; the static space image is hidden either way.
        if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
        {
            if (GameDataManager.getInstance().IsFirstIn())
            {
                DynamicBgManager.ApplyBgByIndex(1, rootCanvas.transform, false);
                spaceBgImage.SetActive(false);
            }
            else
            {
                DynamicBgManager.ApplyBg(LevelManager.Instance.GetPackByLevel(GameDataManager.getInstance().GetLatestLevel()), rootCanvas.transform, false);
                spaceBgImage.SetActive(false);
            }
        }
        else
        {
            spaceBgImage.SetActive(true);
        }

        startCount++;
        if (startCount == 1)
        {
            CommonUtil.FlurryAndLog(true,"PageSplash"); 
        }

        GameDataManager.getInstance().TransferUserDataToMultipleLanguageVersion();
        if (GameDataManager.getInstance().IsFirstIn())
        {
            LanguageType languageType;
            // Only German maps to DE; English and every other system language fall back to US.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.German:
                    languageType = LanguageType.DE;
                    break;
                case SystemLanguage.English:
                    languageType = LanguageType.US;
                    break;
                default:
                    languageType = LanguageType.US;                    
                    break;
            }
            GameDataManager.getInstance().languageType = languageType;
        }

        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // Yielding the nested enumerator makes Init wait until the config request and its fallback
        // handling finish.
        yield return UpdateApp();

        //ab test
        if (GameDataManager.getInstance().IsFirstIn())
        {
            string testContry = GameStrady.getInstance()._strategy.test_something.test_wordscapeslevels.country;
            string myCountry = CommonUtil.GetISOCountryCode();
            if (GameStrady.getInstance()._strategy.test_something.test_wordscapeslevels.enable == 1 && testContry == myCountry)
            {
                // An even split: values below 0.5 give group 1 (logged as Cross) and the rest give
                // group 2 (Scapes); the event is sent only when the setter returns true.
                int testValue = Random.Range(0f, 1f) < 0.5f ? 1 : 2;
                if (GameDataManager.getInstance().SetWordScapeTestUserType(testValue))
                {
                    string type = testValue != 1 ? "Scapes" : "Cross";
                    valnoVex.CommonUtil.FlurryAndLog(true, string.Format("[Test][Levels][{0}][{1}]", myCountry, type));
                }
                GameDataManager.getInstance().SetNewLevelTestUserType(0);
            }
            else
            {
                GameDataManager.getInstance().SetWordScapeTestUserType(0);
                if (GameStrady.getInstance()._strategy.new_levels.enable == 1)
                {
                    testContry = GameStrady.getInstance()._strategy.new_levels.country;
                    // An empty country puts every new user in group 3 without logging. Otherwise
                    // only users from that country get 1, 2 or 3, because the int Range excludes
                    // 4, and everyone else gets 0.
                    if (string.IsNullOrEmpty(testContry))
                    {
                        GameDataManager.getInstance().SetNewLevelTestUserType(3);
                    }
                    else
                    {
                        myCountry = CommonUtil.GetISOCountryCode();
                        var testValue = 0;
                        if (testContry == myCountry)
                        {
                            testValue = UnityEngine.Random.Range(1, 4);
                        }
                        if (GameDataManager.getInstance().SetNewLevelTestUserType(testValue) && testValue > 0)
                        {
                            string[] testNames = new string[] { "Old", "Scapes", "New" };
                            // Maps 1 to Old, 2 to Scapes and 3 to New; testValue is above 0 here,
                            // so the index stays in range.
                            string type = testNames[testValue - 1];
                            CommonUtil.FlurryAndLog(true, string.Format("[NewLevels][{0}][{1}]", myCountry, type));
                        }
                    }
                }
                else
                {
                    GameDataManager.getInstance().SetNewLevelTestUserType(0);
                }
            }
        }
        else
        {
            // Returning users are reset to group 0 in both tests on every launch.
            GameDataManager.getInstance().SetWordScapeTestUserType(0);
            GameDataManager.getInstance().SetNewLevelTestUserType(0);
        }

        //The line bellow is creating common instance.
        FacebookModel facebookModel = FacebookModel.Instance;
        LevelManager levelManager = LevelManager.Instance;
        ADManager adManager = ADManager.Instance;
        WordMeaningModel wordMeaningModel = WordMeaningModel.getInstance();
        BonusWordModel bwm = BonusWordModel.getInstance();
        RemoveAdModel ram = RemoveAdModel.Instance;
        ram.Init();
        DialogManager dialogManager = DialogManager.Instance;

        NotificationModel.Instance.CancelAllSystemNotification();

        //如果在线配置关闭了，每次进入游戏重新置为0
        GameStrady.getInstance().SpecialWordStartMinLevelTestInit();

        GameDataManager gm = GameDataManager.getInstance();
        // Each call passes an event name followed by alternating parameter names and values.
        CommonUtil.FlurryAndLog(true,"UserLevels", "en", gm.GetLatestLevel(LanguageType.US).ToString(), "de", gm.GetLatestLevel(LanguageType.DE).ToString());
        CommonUtil.FlurryAndLog(true,"UserCoins", "coins", gm.GetCoins().ToString());
        CommonUtil.FlurryAndLog(true,"CountryCode", "code", CommonUtil.GetISOCountryCode());
        CommonUtil.FlurryAndLog(true,"BuyOrNot", "buy", GameDataManager.getInstance().HasInAppPurchased()?"1":"0");
        CommonUtil.FlurryAndLog(true,"PurchaseTimes", "times", gm.GetTotalPurchaseTime().ToString());
        CommonUtil.FlurryAndLog(true,"Language", "language", gm.languageType == LanguageType.DE ? "de" : "en");
        CommonUtil.FlurryAndLog(true,"SpinTimes", "times", GameDataManager.getInstance().GetPayForSpinTimes().ToString());
        CommonUtil.FlurryAndLog(true,"Theme","theme", (int)ThemeManager.GetCurrentTheme() != 0 ? "new" : "old");

        // Without the two-mode flag the cross mode opens directly; otherwise the SlectGame scene
        // is loaded.
        if (!GameDataManager.getInstance().IsShowTwoMode())
        {
            ModeSeleceController.ShowWordCross();
        }
        else
        {
            SceneManager.LoadScene("SlectGame");
        }
    }

    IEnumerator UpdateApp()
    {
        WWW w = new WWW(ServerSetting.Address + "/WordServer/cross_config.json");

        yield return MonoBeahaviorUtil.DoHttpRequest(this, w, (success) =>
        {
            string result = string.Empty;
            // A non-empty download is applied first, so a server strategy means the default branch
            // below is skipped.
            if (success)
            {
                result = w.text;
                if (!string.IsNullOrEmpty(result))
                {
                    SetUpdateConfig(JsonUtility.FromJson<Model.Data.UpdateConfig>(result));
                }
            }

            string configFileName = "cross_config";
            string desPath = Application.persistentDataPath + "/" + configFileName;
            //开始是没有的，只有1次
            if (GameStrady.getInstance()._strategy == null)
            {
                // This runs when no strategy is set yet, for example when the download failed or
                // carried none. The bundled resource is parsed, any fields from the cached file
                // overwrite it, and the result is applied.
                string defaultConfig = Resources.Load<TextAsset>("wordScape/Config/"+ configFileName).text;
                Model.Data.UpdateConfig defualtUpdateConfig = JsonUtility.FromJson<Model.Data.UpdateConfig>(defaultConfig);

                if (System.IO.File.Exists(desPath))
                {
                    defaultConfig = System.IO.File.ReadAllText(desPath);
                    JsonUtility.FromJsonOverwrite(defaultConfig, defualtUpdateConfig);
                }

                SetUpdateConfig(defualtUpdateConfig);
            }
            else if (success && !string.IsNullOrEmpty(result))
            {
                // The cache is written only when a strategy is already set and the download
                // returned text, so a later fallback can start from it.
                System.IO.File.WriteAllText(desPath, result);
            }
        });
    }

    void SetUpdateConfig(Model.Data.UpdateConfig updateConfig)
    {
        if (updateConfig == null)
        {
            return;
        }

        Model.Data.StrategyBean strategyBean = updateConfig.getStrategy();
        // UpdateBean is replaced by every non-null config, but _strategy only by a non-null
        // strategy, so a config without one keeps the previous strategy.
        GameStrady.getInstance().UpdateBean = updateConfig.getUpdate();

        if (strategyBean != null)
        {
            GameStrady.getInstance()._strategy = strategyBean;
        }
    }
}
