/*
 * Special-sale panel showing one of three offers, chosen by a 1-based index shared by all
 * instances and saved under the sales preference. Buying logs analytics and starts a purchase,
 * then the panel closes after its scale-down tween.
 */
using System;
using DG.Tweening;
using TORVONO;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class Sales : MonoBehaviour
{
    //随机哪个 促销
    static int num;
    //可用来赋予的字符串
    string[] off = new string[] { "20%", "20%", "25%" };
    /// <summary>
    /// These arrays are read in parallel with num - 1; for example, num 2 shows 20%, x 165, now
    /// 7.99 and was 9.99.
    /// </summary>
    int[] hstr = new int[] { 75, 165, 465 };
    float[] jstr = new float[] { 3.99f, 7.99f, 14.99f};
    float[] jlstr = new float[] { 4.99f, 9.99f, 19.99f};
    public Text hints;
    public Text more;
    public Text  Moneynow;
    public Text Moneylast;
    public GameObject zhengpanel;
    public GameObject Spelizi;
    public static bool salesflag;
    //开始时赋值
    void Start()
    {
        // A num already set by random during this session takes precedence over the saved value.
        if(num==0)
        {
            num = PlayerPrefs.GetInt("sales");
        }
        more.text = off[num - 1];
        hints.text = "x " + hstr[num - 1];
        Moneynow.text = string.Format("Now Only  $<color=#FFFF33>{0}</color> !!", jstr[num - 1]);
          Moneylast.text ="$"+ jlstr[num - 1];
    }
    public static void random()
    {
        // With integer bounds the upper bound is excluded, giving 1, 2 or 3.
        num = UnityEngine.Random.Range(1, 4);
        PlayerPrefs.SetInt("sales", num);
    }

    public void Doaction(bool n)
    {
        if (n)
        {
            gameObject.SetActive(true);
            Spelizi.SetActive(false);
            transform.DOScale(Vector3.one, 0.3f);
        }
        else
        {
            transform.DOScale(Vector3.zero, 0.3f);
        }
    }
    public void buy()
    {
        // Sale offers map to product ids 5 to 7, that is num plus 4.
        int ite = num + 4;
        var para = valnoVex.CommonUtil.getDictionary("item",ite.ToString());
        para.Add("scene", StartControl.scen);
        TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEventWithParameters("[SpecialSale]", para);
        PlaySound.Psound.playsound(0);
        UnityInAppsIntegration.THIS.BuyProductID(num+4);
        StartCoroutine(ator());
    }
    
    public  void back()
    {
        PlaySound.Psound.playsound(0);
        StartCoroutine(ator());
    }
    System.Collections.IEnumerator ator ()
    {
        Doaction(false);
        // Waits out the same 0.3 s as the scale tween before deactivating, then clears
        // SpecialPanl.Spflag so the sale badge pulses again.
        yield return new WaitForSeconds(0.3f);
        Spelizi.SetActive(true);
        gameObject.SetActive(false);
        zhengpanel.SetActive(false);
        SpecialPanl.Spflag = false;
    }
}
