/*
 * Settings panel. It toggles the saved Sound preference with a matching button sprite, slides
 * itself in from above and back out with tweens, and can switch to Mgame, open the store listing
 * or start a support email. setRt is captured in Start and resets the anchored position after each
 * slide-out, so the panel reappears centred on its next open.
 */
using DeadMosquito.AndroidGoodies;
using DG.Tweening;
using TORVONO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShezhiPanl : MonoBehaviour
{
    public Image soundbtnImage;
    public Sprite[] soundimage;
    public GameObject Mgame;
    RectTransform setRt;
    public GameObject zhengPanl;
    
    void Start()
    {
         setRt = gameObject.GetComponent<RectTransform>();
    }
    public void sound()
    {
        TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEvent("[Sound]soundbtn");
        // The click plays under the old setting, before the toggle below.
        PlaySound.Psound.playsound(0);
        // Sound flips between 0 and 1, and the new value indexes soundimage, so sprite 0 is the
        // off state and sprite 1 the on state.
        int sv = PlayerPrefs.GetInt("Sound");
        if(sv==1)
        {
            sv = 0; }
       else { sv = 1; }
        PlayerPrefs.SetInt("Sound", sv);
        soundbtnImage.sprite = soundimage[sv];
      
    }
    public void Game()
    {
        PlaySound.Psound.playsound(0);
        StartCoroutine(GameActor());
    }
    IEnumerator GameActor()
    {
        transform.DOLocalMoveY(2000f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
      setRt.anchoredPosition = Vector2.zero;
        Mgame.SetActive(true);
        // From makes Mgame slide in from local X -1000 to its current position.
        Mgame.transform.DOLocalMoveX(-1000f, 0.5f).From().SetEase(Ease.OutBack);
    }
    public void  setbtn()
    {
        PlaySound.Psound.playsound(0);
        zhengPanl.SetActive(true);
        gameObject.SetActive(true);
        // Any Sound value other than 0 shows sprite 1.
        if (PlayerPrefs.GetInt("Sound") == 0) { soundbtnImage.sprite = soundimage[0]; }
        else { soundbtnImage.sprite = soundimage[1]; }
          gameObject.transform.DOLocalMoveY(2000f,0.5f).From().SetEase(Ease.OutBack);
    }
    public void  setBack()
    {
        PlaySound.Psound.playsound(0);
        StartCoroutine(setbackAc());
    }
    IEnumerator setbackAc()
    {
        gameObject.transform.DOLocalMoveY(2000f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        setRt.anchoredPosition = Vector2.zero;
        gameObject.SetActive(false);
        zhengPanl.SetActive(false);
    }
    public void Rate()
    {
        TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEvent("[RT-2]Setting-Rted");
        PlaySound.Psound.playsound(0);
       // Setting rted stops Shangcheng.shangcrt from showing its rating dialog afterwards.
       PlayerPrefs.SetInt("rted",1);
        // Opens the store app's link when that package is installed, otherwise the web listing.
        if (AndroidUtils.IsPackageInstalled("com.android.vending"))
        {
            //the device has Play Store installed
            Application.OpenURL("market://details?id=com.crazy.letter.wordfind");
        }
        else
        {
            Application.OpenURL("http://play.google.com/store/apps/details?id=com.crazy.letter.wordfind");
            //the device doesn't have Play Store installed
        }
    }
    public void Email()
    {
        PlaySound.Psound.playsound(0);
        AndroidShare.SendEmail(
        new[] { "support@mail.example" }, "Game Support", "Edit Your Suggestion", true, "Send mail...");
    }
}
