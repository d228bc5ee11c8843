/*
 * Timed special-sale badge. On enable it checks saved date and start-time preferences to decide
 * whether an offer window is open, then either hides itself or runs a ten-minute countdown that
 * pulses the badge image. A new window with a fresh random Sales offer starts on first use or once
 * two or more calendar days separate today from the saved date. Spflag holds the pulse still while
 * the sale panel is open.
 */
using System;
using System.Collections;
using DG.Tweening;
using TORVONO;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class SpecialPanl : MonoBehaviour
{
    public Text timeText;
    public Transform Imagetran;
    public GameObject zhengPanel;
    public Sales _sales;
    Vector3 vec = new Vector3(1.05f,1.05f,1);
    Vector3 vec1 = new Vector3(0.95f, 0.95f, 1);
    string time;
    public static bool Spflag;
    void OnEnable()
    {
        var ff=    Salesflag();
        if(!ff) {gameObject.SetActive(false); }
        else
        { StartCoroutine(timeActor());}
    }
    public bool Salesflag()
    {
        if (!PlayerPrefs.HasKey("Salesdate"))
        {
            Sales.random();
            PlayerPrefs.SetString("Salesdate", DateTime.Now.ToShortDateString());
            time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PlayerPrefs.SetString("Salestime", time);
            return true;
        }
        string da1 = PlayerPrefs.GetString("Salesdate");
        time = PlayerPrefs.GetString("Salestime");
        string  da2 = DateTime.Now.ToShortDateString();
        DateTime Oldtime = Convert.ToDateTime(da1);
        DateTime OldTime2 = Convert.ToDateTime(time);
         TimeSpan ts = Convert.ToDateTime(da2 )-Oldtime;  
         TimeSpan ts1 = DateTime.Now- OldTime2; 
         // ts counts whole calendar days since the saved date, and ts1 is the time since the
         // window started. Within two days, a window older than 600 s is closed; for example, a
         // start 9 minutes ago stays open.
         if(ts.Days<2)
        {
            if (ts1.TotalSeconds > 10 * 60)
            {
                return false;
            }
        }
        else
        {
             // Both keys are reset, so the countdown restarts from ten minutes.
             time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
             Sales.random();
             PlayerPrefs.SetString("Salestime", time);
             PlayerPrefs.SetString("Salesdate", DateTime.Now.ToShortDateString());
        }
        
        return true;
    }
    IEnumerator timeActor()
    {
        DateTime Oldtime = Convert.ToDateTime(time);
        int t = 0;
       
        int m = 0, s = 0;
        while (true)
        {
            TimeSpan ts = DateTime.Now - Oldtime;
            // t is the number of seconds left out of 600; 125 elapsed gives 475, shown as 07:55.
            t = 10*60 - (int)ts.TotalSeconds;

            m = t / 60;
            s = t % 60;
            timeText.text = string.Format("{0:00}:{1:00}", m, s);
            // Both branches wait about one second, so the display updates once per loop, and the
            // badge deactivates once t drops below zero.
            if (!Spflag)
            {
                Imagetran.DOScale(vec, 0.5f);
                yield return new WaitForSeconds(0.5f);
                Imagetran.DOScale(vec1, 0.5f);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                Imagetran.DOScale(Vector3.one, 0.5f);
                yield return new WaitForSeconds(1);}
            if (t<0)
            {gameObject.SetActive(false);break;}
        }
    }
    public void Salesbtn()
    {
      
        TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEventWithParameters("[SpecialSale]", new System.Collections.Generic.Dictionary<string, string> { { "scene", StartControl.scen } });
        PlaySound.Psound.playsound(0);
        Spflag = true;
        zhengPanel.SetActive(true);
        _sales.Doaction(true);
    }
}
