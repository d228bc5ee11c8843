/*
 * Drives the in-game pause menu. Opentn refreshes the Facebook button and scales the panel in with
 * a DOTween OutBack tween over the shared dialog background. Close scales it out and resets it,
 * then runs an optional follow-up, so the help, language, theme and contact buttons open their
 * next screen only after the panel is gone. Other buttons toggle sound through GameDataManager,
 * log stay time and leave for the level or start scene, or share a screenshot. The Facebook
 * button's label and interactivity follow the FacebookModel login state, with a spinning bar shown
 * while a login is pending.
 */
using System;
using System.Collections;
using DG.Tweening;
using Language;
using Model;
using wordScape.UI.dialog;
using UnityEngine;
using UnityEngine.UI;
using TORVONO;
using valnoVex;

public class PauseAnds : MonoBehaviour
{
    public GameObject soundobj;
    /// <summary>
    /// Local copy of the saved sound setting, read in Start and written back on every toggle in
    /// sound().
    /// </summary>
    private bool sondOn;

    public GameHelper h;

    private DG.Tweening.Tweener _tweener;

    public bool IsShowing;

    //FaceBook Button
    public Button FacebookBtn;
    public wordScape.UI.common.MyProgressBar FacebookProgressBar;

    //sound obj
    public Image soundBg;
    /// <summary>
    /// When set, soundBg is visible only while sound is off.
    /// </summary>
    public bool hideSoundBgWhenOn;

    void Start()
    {
        sondOn = valnoVex.Singleton<GameDataManager>.getInstance().IsSoundOn();
        if (hideSoundBgWhenOn)
        {
            // Example: with the flag set and sound on, the background is disabled and soundobj
            // shown; with sound off, the background is enabled and soundobj hidden.
            soundBg.enabled = !sondOn;
        }
        soundobj.SetActive(sondOn);
    }

    private void InitFaceBookBtn()
    {
        if (FacebookBtn == null)
        {
            return;
        }
        //1: facebook enable
        if (valnoVex.Singleton<GameStrady>.getInstance().IsFacebookEnable() == false)
        {
            FacebookBtn.gameObject.SetActive(false);
            return;
        }
        else
        {
            FacebookBtn.gameObject.SetActive(true);
            //init facebook
            SetFaceBookBtnState(SingletonMono<FacebookModel>.Instance.IsLogin);
        }
    }

    private void SetFaceBookBtnState(bool connect)
    {
        // Re-enables the button and hides the spinner, then picks the label by index: 1 when
        // connected, 0 otherwise.
        FacebookBtn.interactable = true;
        FacebookProgressBar.SetProgressState(false);
        Debug.Log("facebook btnstate:" + connect);

        var languageText = FacebookBtn.GetComponentInChildren<Language.Language.MultiKeyLanguageText>();
        languageText.KeyIndex = connect ? 1 : 0;
        languageText.UpdateText();
    }

    public void sound()
    {
        SoundManager.Instance.playsound(0);
        if (hideSoundBgWhenOn)
        {
            // soundBg takes the old value before the flip, so it ends up visible exactly when the
            // new state is off. Example: turning sound off sets enabled to true, then sondOn
            // becomes false.
            soundBg.enabled = sondOn;
        }
        sondOn = !sondOn;
        soundobj.SetActive(sondOn);
        valnoVex.Singleton<GameDataManager>.getInstance().SetSound(sondOn);
    }

    public void Opentn()
    {
        IsShowing = true;

        //播放声音之前先Init
        InitFaceBookBtn();

        // IsShowing and the Facebook button are updated even while an opening tween is still
        // running; only restarting the animation is skipped.
        if (_tweener != null && _tweener.IsPlaying())
        {
            return;
        }

        //animation
        if (transform.localScale == Vector3.zero)
        {
            transform.localScale = Vector3.one;
        }

        SoundManager.Instance.playsound(0);
        ShareClass.dialogBackground.SetActive(true);
        // The panel is forced to scale zero before activation, so every open tweens from 0 to 1
        // over 0.25 s.
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        _tweener = transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
    }

    public void guan()
    {
        // guan closes with no follow-up action.
        IsShowing = false;
        SoundManager.Instance.playsound(0);
        Close(null);
    }

    void Close(Action action)
    {
        // Shrinks to zero over 0.25 s. Only on completion does it hide the shared background,
        // recentre the panel and run the action, so follow-up dialogs appear after this one is
        // hidden. The panel's GameObject stays active at scale zero.
        transform.DOScale(0, 0.25f).OnComplete(() =>
        {
            ShareClass.dialogBackground.SetActive(false);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.zero;
            if (action!=null)
            {
                action();
            }
        });
    }

    public void rate()
    {
        SoundManager.Instance.playsound(0);
        ShareClass.rate();
    }

    public void quit()
    { //退出游戏
        // quit and ClickChapter both log stay time and load the level scene; ClickHome loads the
        // start scene instead.
        SoundManager.Instance.playsound(0);

        SingletonMono<ADManager>.Instance.gam.LogStayGameTime();

        ThemeManager.LoadLevelScene();
    }

    public void ClickHome()
    {
        //返回主页
        SoundManager.Instance.playsound(0);

        SingletonMono<ADManager>.Instance.gam.LogStayGameTime();

        ThemeManager.LoadStartScene();
    }

    public void ClickChapter()
    {
        SoundManager.Instance.playsound(0);

        SingletonMono<ADManager>.Instance.gam.LogStayGameTime();

        ThemeManager.LoadLevelScene();
    }

    public void Help()
    {
        //游戏帮助				
        SoundManager.Instance.playsound(0);
        Close(()=>h.Helpbtn());
    }

    public void LanguageBtnClick()
    {
        SoundManager.Instance.playsound(0);
        Close(() => LanguageDialog.single.Show());
    }

    public void OnThemeBtnClick()
    {
        // Unlike the other buttons, this one plays no click sound.
        Close(() => ThemeSelectDialog.ShowInScene());
    }

    public void OnShareBtnClcik()
    {
        SoundManager.Instance.playsound(0);

        // The panel and background are hidden at once rather than by tween, so the menu is off
        // screen when the capture runs at the end of the frame.
        transform.localScale = Vector3.zero;
        ShareClass.dialogBackground.SetActive(false);
        transform.localPosition = Vector3.zero;

        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters("AskFriends",
            CommonUtil.getDictionary("level", ShareClass.level.ToString()) );

        StartCoroutine(ScreenCaptureCoroutine());
    }

    /// <summary>
    /// Waits for the end of the frame so ReadPixels gets the finished frame. It hides the banner,
    /// copies the screen into an RGB24 texture and writes it as a JPEG. It then turns the banner
    /// back on and shares the file with the localized AskFriendContent text.
    /// </summary>
    private static IEnumerator ScreenCaptureCoroutine()
    {
        yield return new WaitForEndOfFrame();

        SingletonMono<ADManager>.Instance.SetBannerViewState(false);

        var bannerHeightPixel = 0f;
        var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // With the banner height at zero, the read rectangle covers the whole screen, for example
        // 1080 by 1920.
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height - bannerHeightPixel), 0, 0);
        texture.Apply();

        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Asks the Android activity for its external files directory through JNI; when that
        // returns null, the app's persistent data path is used instead.
        AndroidJavaObject fileJavaObject = currentActivity.Call<AndroidJavaObject>("getExternalFilesDir", null);
        string path = null;
        if (fileJavaObject != null)
        {
            path = fileJavaObject.Call<string>("getAbsolutePath");
            path += "/";
        }

        if (path == null)
        {
            path = Application.persistentDataPath;
        }
        Debug.Log("path:" + path);
        var jpgPath = path + "/unityWordFindScreenCapture.jpg";
        System.IO.File.WriteAllBytes(jpgPath, texture.EncodeToJPG());
        // The texture is destroyed once it is encoded; the file on disk is what gets shared.
        Destroy(texture);


        SingletonMono<ADManager>.Instance.SetBannerViewState(true);
        CommonUtil.ShareImage(jpgPath, "WordFind",
            LanguageService.Instance.GetStringByKey("AskFriendContent", string.Empty));
    }

    public void Connect()
    {
        SoundManager.Instance.playsound(0);
        // The support screenshot is taken only after the menu has scaled out, so it shows the game
        // screen.
        Close(()=>StartCoroutine(ScreenCaptureAndSendEmail()));
    }


    private static IEnumerator ScreenCaptureAndSendEmail()
    {
        yield return new WaitForEndOfFrame();
        // Uses the current level when it is positive, otherwise the latest saved level.
        var level = ShareClass.level > 0 ? ShareClass.level : Singleton<GameDataManager>.getInstance().GetLatestLevel();

        var fbid = Singleton<GameDataManager>.getInstance().GetLoginId();
        var language = Singleton<GameDataManager>.getInstance().languageType.GetName();
        var screen = Screen.width + "X" + Screen.height;
        var systemVerison = SystemInfo.operatingSystem;
        var model = SystemInfo.deviceModel;
        var version = Application.version;
        var emailContent = string.Empty;
        // Ten blank lines come first, leaving space at the top of the body above the device
        // details.
        for (var a = 0; a < 10; a++)
        {
            emailContent += Environment.NewLine;
        }
        // The details are listed one per line; IAP is 1 when any in-app purchase was made and 0
        // otherwise.
        emailContent += string.Format("Please don't delete the important info below!" + Environment.NewLine
                                                                                      + "FBID:" + fbid + Environment.NewLine
                                                                                      + "Android Version:" + systemVerison + Environment.NewLine
                                                                                      + "Model:" + model + Environment.NewLine
                                                                                      + "Screen:" + screen + Environment.NewLine
                                                                                      + "Level Language:" + language + Environment.NewLine
                                                                                      + "Level:" + level + Environment.NewLine
                                                                                      + "App Version:" + version + Environment.NewLine
                                                                                      + "Code:" + CommonUtil.GetISOCountryCode() + Environment.NewLine
                                                                                      + "IAP:" + (Singleton<GameDataManager>.getInstance().HasInAppPurchased() ? "1" : "0"));
        var imagePath = CommonUtil.ScreenCapture("EmailScreenCapture.jpg");
        CommonUtil.ShareImageByEmail(imagePath, new[] { "support@mail.example" }, "Game Support", emailContent);
    }


    //fb button click
    public void OnFacebookBtnClick()
    {
        // When logged in, asks for confirmation through a SelectDialog and logs out only on yes,
        // closing the dialog on either answer. When logged out, it locks the button and shows the
        // spinner until the login callback restores the button from the result.
        var isLogin = SingletonMono<FacebookModel>.Instance.IsLogin;

        if (isLogin)
        {
            Debug.Log("logined");
            var title = LanguageService.Instance.GetStringByKey("fb_logout_title", string.Empty);
            var content = LanguageService.Instance.GetStringByKey("fb_logout_msg", string.Empty);
            var sure = LanguageService.Instance.GetStringByKey("Yes", string.Empty);
            var cancel = LanguageService.Instance.GetStringByKey("No", string.Empty);
            var confirmDialog = SingletonMono<DialogManager>.Instance.GetDialog<SelectDialog>();
            confirmDialog.Show(title, content, cancel, sure, yes =>
            {
                if (yes)
                {
                    SingletonMono<FacebookModel>.Instance.Logout();
                    SetFaceBookBtnState(false);
                }
                confirmDialog.Close();
            });
        }
        else
        {
            if (FacebookBtn != null)
            {
                FacebookBtn.interactable = false;
            }
            Debug.Log("unlogin to login");
            FacebookProgressBar.SetProgressState(true);
            SingletonMono<FacebookModel>.Instance.Login(result =>
            {
                // Reward coins are granted only for a successful login whose total login count is
                // exactly 1.
                if (result && valnoVex.Singleton<GameDataManager>.getInstance().GetTotalLoginCount() == 1)
                {
                    CoinRecorder.single.addcoin(FacebookModel.GetFacebookLoginRewardCoin(), true);
                }
                SetFaceBookBtnState(result);
            });
        }
    }
}
