/*
 * Home-scene controller. It stores the scene name in a static field that other panels read for
 * analytics and rating rules. It shows the saved fen score with one of nine sprites chosen by
 * score band, loops a pulse animation on the play images, and opens the daily reward panel when
 * Dailyreward.rewardf returns true. Escape and Back both load SlectGame; other buttons open the
 * level page or the shop.
 */
using DG.Tweening;
using TORVONO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using valnoVex;
public class StartControl : MonoBehaviour
{
    public Transform playimage1, playimage2;
    public GameObject playimage;

    public GameObject zhengPanl;
    public GameObject  Quitpanl,Daily,sales;
    public Transform playbtn;
  
    public Text fen;
    public Image  shu;
    public Shangcheng sc;
    /// <summary>
    /// Read by Sales, Shangcheng and SpecialPanl when logging, and compared with Game by
    /// Shangcheng.shangcrt.
    /// </summary>
    public static string scen;
    void Start()
    {
        scen = "Home";
        StartCoroutine(playimageactor());
        int fv =PlayerPrefs.GetInt("fen") ;
        fen.text=fv.ToString();
        string shuimagepath;
        // Bands are 0, under 60, under 300, under 900, under 2500, under 4500, under 7000, under
        // 10000, then 10000 and up; for example, fv 450 loads new/shu4.
        if (fv == 0)
        {
            shuimagepath = "new/shu1";
        }
        else if (fv < 60)
        {
            shuimagepath = "new/shu2";
        }
        else if (fv < 60 * 5)
        {
            shuimagepath = "new/shu3";
        }
        else if (fv < 900)
        {
            shuimagepath = "new/shu4";
        }
        else if (fv < 2500)
        {
            shuimagepath = "new/shu5";
        }
        else if (fv < 4500)
        {
            shuimagepath = "new/shu6";
        }
        else if (fv < 7000)
        {
            shuimagepath = "new/shu7";
        }
        else if (fv < 10000)
        {
            shuimagepath = "new/shu8";
        }
        else { shuimagepath = "new/shu9"; }
        shu.sprite = Resources.Load<Sprite>(shuimagepath);
        dayandsales();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    public void dayandsales()
    {
        if (Dailyreward.rewardf())
        { zhengPanl.SetActive(true);
              Daily.SetActive(true);
        }
    }
    public void Back()
    {
        PlaySound.Psound.playsound(0);
        SceneManager.LoadScene("SlectGame");
    }

    //选关按钮
    public void selectLevel()
    {

        PlaySound.Psound.playsound(0);

        playimage.SetActive(false);
        playimage1.gameObject.SetActive(false);
        playimage2.gameObject.SetActive(false);
      
        // Set before loading so panels in the next scene log select as the origin.
        scen = "select";
        SceneManager.LoadScene("LevelPageScene");
    }
    public void Shangchengbtn()
    {
        TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEvent("[Shangc]Home");
        PlaySound.Psound.playsound(0);
          sc.gameObject.SetActive(true);
        sc.Doaction(true);

    }

    IEnumerator playimageactor()
    {
        var img1 = playimage1.GetComponent<Image>();
        var img2 = playimage2.GetComponent<Image>();
        // The loop checks playimage at the start of each cycle, so deactivating it in selectLevel
        // stops the loop at the next check. One cycle waits 0.3 + 1 + 0.2 + 0.7 = 2.2 s.
        while(playimage.gameObject.activeSelf)
        {
         
            // From tweens each image from Vector3.one back to its current scale, and the colour
            // resets restore the alpha faded out in the previous cycle.
            playimage2.DOScale(Vector3.one, 1.5f).From();
            img2.color = new Color(1, 1, 1, 0.2862745f);
            yield return new WaitForSeconds(0.3f);
            playimage1.DOScale(Vector3.one,1.5f).From();
            img1.color = new Color(1, 1, 1, 0.40784314f);
            yield return new WaitForSeconds(1f);
            img2.DOFade(0, 0.5f);
            yield return new WaitForSeconds(0.2f);
            img1.DOFade(0, 0.5f);
            yield return new WaitForSeconds(0.7f);
        }
      
       
    }

    public void quitYes()
    {
        
        PlaySound.Psound.playsound(0);
        Application.Quit();
    }

    public void quitNo()
    {
      
        PlaySound.Psound.playsound(0);
        Quitpanl.SetActive(false);
        zhengPanl.SetActive(false); ;
     
    }
}
