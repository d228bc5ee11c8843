/*
 * Rating prompt panel. Opening and closing it also shows or hides the zhepanl overlay. The accept
 * and suggestion buttons log or forward the user's choice before closing both objects.
 */
using UnityEngine.UI;
using UnityEngine;

public class RatePanl:MonoBehaviour
{
    public Text Content;
    public GameObject suggestions;
    public bool normalflag;//是否普通用户
    public static  RatePanl single;
    public GameObject zhepanl;
    void Start()
    {
        single = this;
    }
    public void rate()
    {
        gameObject.SetActive(true);
        zhepanl.SetActive(true);
    }
    public void nexttime()
    {
        gameObject.SetActive(false);
        zhepanl.SetActive(false);
    }
    public void nice()
    {
        // The logged event name is the prefix plus Special-Rted or, when normalflag is set,
        // Normal-Rted. normalflag is also passed on to RtUtil.rtUs.
        string va = "Special-Rted";
        if (normalflag)
        {
            va = "Normal-Rted";
        }
        TORVONO.SingletonCrossSceneAutoCreate<TORVONO.FlurryAnalytics>.Instance.LogEvent("[RT-2]" + va);
        RtUtil.rtUs(normalflag);
        gameObject.SetActive(false);
        zhepanl.SetActive(false);
    }
    public void sugggestions()
    {
        RtUtil.mailUs("Game Support", "Edit Your Suggestion");
        gameObject.SetActive(false);
        zhepanl.SetActive(false);
    }
}
