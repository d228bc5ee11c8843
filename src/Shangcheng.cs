/*
 * Shop panel. Opening it counts visits and refreshes a free-hint button that is tied to a rewarded
 * ad. Buying logs analytics and passes a product id to the in-app purchase integration. Closing it
 * scales the panel down and may then show a rating dialog. guan and addflag carry level context
 * into the next purchase and are cleared once used, and the free button stays locked for two hours
 * after a stored timestamp, with a per-second countdown.
 */
using System;
using DeadMosquito.AndroidGoodies;
using DG.Tweening;
using TORVONO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class Shangcheng : MonoBehaviour
{
    /// <summary>
    /// -1 means no level context; any higher value adds level details to the purchase log.
    /// </summary>
    public int guan = -1;
   public Button Freebtn;
    public GameObject zhepanl;
    //加道具
    public bool addflag;
    public  Text freet;
    public GameObject jiliobj;
    RectTransform rect;
    public static Shangcheng sc;
    string time;
    //coin
    int[] coin = new int[] {10, 35, 75, 165, 465};
    void Start()
    {
        sc = this;
    }
   
   public void buyAction(int n)
    {
        if(guan>-1)
        {
            var para = valnoVex.CommonUtil.getDictionary("item",n.ToString());
            para.Add("level",guan.ToString());
            para.Add("add",addflag?"1":"0");
            // With addflag set, the integration's type becomes 1 and the flag is cleared, so only
            // this purchase is affected.
            if(addflag)
            {UnityInAppsIntegration.type = 1;addflag=false;}
            TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEventWithParameters("[Shangc]Gamebuy", para);
            // The level is handed to the integration, then guan is reset so later purchases
            // without a level skip this block.
            UnityInAppsIntegration.guan = guan;
            guan = -1;
            
        }
        var para2 = valnoVex.CommonUtil.getDictionary("item", n.ToString());
        para2.Add("scene", StartControl.scen);
      TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEventWithParameters("[Shangc]", para2);
        UnityInAppsIntegration.THIS.BuyProductID(n);
        back();
    }

    public void Doaction(bool n)
    {
        if (n)
        {

            int tosc= PlayerPrefs.GetInt("Tosc");
            PlayerPrefs.SetInt("Tosc", ++tosc);
            zhepanl.SetActive(true);
            transform.DOScale(Vector3.one, 0.3f);
            free();
        }
        else
        {
            transform.DOScale(Vector3.zero, 0.3f);
            // shangcrt runs once the 0.3 s scale-down has finished.
            Invoke("shangcrt", 0.3f);
          
        }
    }
    public void shangcrt()
    {
        // The rating dialog shows only if rted is unset, finishnum1 exceeds 40 and the scene is
        // Game. It shows at most four times, counted by scted: the first time sets scted to 1,
        // then values 1, 2 and 3 each show once more and increment it.
        if (!PlayerPrefs.HasKey("rted"))
        {
            if (PlayerPrefs.GetInt("finishnum1") > 40 && StartControl.scen == "Game")
            {
                if (PlayerPrefs.HasKey("scted"))
                {
                    var scedv= PlayerPrefs.GetInt("scted");
                    if (scedv < 4)
                    {
                        RtUtil.showRtDialog(false);
                        scedv++;
                        PlayerPrefs.SetInt("scted", scedv);
                    }
                }
                else
                {
                    RtUtil.showRtDialog(false);
                   PlayerPrefs.SetInt("scted",1);
                }
            }
        }
    }
    public  void back()
    {
        
        Doaction(false);
        StartCoroutine(guanbi());
    }
    IEnumerator guanbi()
    {
        yield return new WaitForSeconds(0.3f);
        zhepanl.SetActive(false);

        gameObject.SetActive(false);
    }
   
    public void jili()
    {
        Freebtn.interactable = false;
        TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEventWithParameters("[Freehint]", new System.Collections.Generic.Dictionary<string, string> { { "scene", StartControl.scen } });
        PlaySound.Psound.playsound(0);
        AD.ad.jili();
    }
    public void free()
    {
         rect = GetComponent<RectTransform>();
        freet.text = "FREE!";
        // Without a loaded ad, the reward row is hidden and the panel resized. With one, the
        // button is enabled unless sctime is under 7200 s old, in which case timeActor locks it.
        if (!AD.ad.hascash)
        {
            AD.ad.cache();
            jiliobj.SetActive(false);
            rect.sizeDelta = new Vector2(700f, 880);
        }
        else
        {
            jiliobj.SetActive(true);
              Freebtn.interactable = true;
             rect.anchoredPosition = new Vector2(0, -718);
            if (PlayerPrefs.HasKey("sctime")) {
                time = PlayerPrefs.GetString("sctime");
                DateTime Oldtime = Convert.ToDateTime(time);
                if ((DateTime.Now - Oldtime).TotalSeconds<7200)
                {
                    StartCoroutine(timeActor());
                }

            }
        }
    }


    IEnumerator timeActor()
    {
        Freebtn.interactable = false;
        DateTime Oldtime = Convert.ToDateTime(time);
        TimeSpan ts = DateTime.Now - Oldtime;
        // Remaining seconds are 7200 minus the elapsed time; for example, 3725 left shows
        // 01:02:05.
        int t = (int)(60 * 120 - ts.TotalSeconds);
        int m = 0;
        int s = 0;
        int h = 0;

        while (t > 0)
        {
            h = t / 3600;
            m = t % 3600;
            s = m;
            m /= 60;
            s %= 60;
            freet.text = string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
            t--;
            yield return new WaitForSeconds(1);
        }
        freet.text = "FREE!";
        Freebtn.interactable = true;
    }
   
}
