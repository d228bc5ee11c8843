/*
 * Offers coins for watching a rewarded video, behind an optional countdown. Show loads the theme's
 * prefab under the dialog background, registers it with ADManager, scales it in and calls free,
 * which sets the video text at once or runs timeActor until the wait ends. Exits scale the panel
 * out, then destroy it after 0.3 s and report the dismissal.
 */
using System.Collections;
using DG.Tweening;
using TORVONO;
using Model;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class Freepanl : MonoBehaviour
{
	public Image Freebtn;
	public Text freet;

    public Button jiliobj;
	Transform obj;
	Freepanl myf;
    
    public Text RewardCoinsText;
    
    private int _leftTime;

    /// <summary>
    /// Destroying on disable means a hidden panel is never reused; Show always builds a new one.
    /// </summary>
    private void OnDisable()
    {
            Destroy(gameObject);
    }

    public static void Show(int coins,int leftTime)
    {
        GameObject panelResource;
        if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
        {
            panelResource = Resources.Load("wordScape/Prefabs/DynamicTheme/" + (typeof(Freepanl).Name)) as GameObject;
        }
        else
        {
            panelResource = Resources.Load("wordScape/Prefabs/" + (typeof(Freepanl).Name)) as GameObject;
        }
        GameObject panel = GameObject.Instantiate(panelResource, ShareClass.dialogBackground.transform,false);
        Freepanl item = panel.GetComponent<Freepanl>();
        ADManager.Instance.freePanl = item;
        item.jiliobj.gameObject.SetActive(true);
        item._leftTime = leftTime;
        item.Doaction(true);
        item.free(coins);
    }

    public void Doaction (bool n)
    {
        if (n)
        {
            transform.DOScale(Vector3.one, 0.3f);
        }
        else
        {
            transform.DOScale(Vector3.zero, 0.3f);
        }
    }

    public void backbtn()
    {
        Doaction(false);
        SoundManager.Instance.playsound(0);
        // The 0.3 s wait matches the scale-out tween, so the panel is destroyed only after it has
        // shrunk.
        StartCoroutine(Close());
    }

    private IEnumerator Close()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy (gameObject);
        ShareClass.OnDialogDimiss();
    }

    public void ratebtn()
    {
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("wordscape_[RT-2]FreePanl-Special");

        SoundManager.Instance.playsound(0);
        GameDataManager.getInstance().SetRated();
        ShareClass.rate();
        // Rating grants a fixed 200 coins, apart from the video reward shown in the text.
        CoinRecorder.single.addcoin(200, true);
        backbtn();
    }

	public void jili ()
    {
	    jiliobj.interactable = false;
		// Grey at alpha 100/255 is the same disabled look that timeActor sets; the dialog closes
		// while the video request goes out.
		Freebtn.color = new Color(200/255f,200/255f,200/255f,1/255f * 100); 
		freet.color = Color.white; 
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("wordscape_[Freehint]jilibtn");

		SoundManager.Instance.playsound(0);
        StopCoroutine(timeActor());

        StartCoroutine(Close());
        SingletonMono<ADManager>.Instance.ShowRewardedVideo("dialog");
	}

    public void free(int coins)
    {
        RewardCoinsText.text = coins.ToString();
        if (_leftTime == 0)
        {
            SetWatchVideoText();
        }
        else
        {
            StartCoroutine(timeActor());
        }
    }

    private void SetWatchVideoText()
    {
        freet.text = Language.LanguageService.Instance.GetStringByKey("Watch a video");
    }

    /// <summary>
    /// Counts down once per second: with 3 seconds left it shows 3, 2 and 1, then switches to the
    /// video text and re-enables the button in full colour.
    /// </summary>
    private IEnumerator timeActor()
    {
		jiliobj.interactable = false ;
        Freebtn.color = new Color(200 / 255f, 200 / 255f, 200 / 255f, 1 / 255f * 100); 
        while (_leftTime > 0)
        {
            freet.text = valnoVex.CommonUtil.ConvertToTimeStr(_leftTime);
            _leftTime -= 1;
            yield return new WaitForSeconds(1);
        }
        SetWatchVideoText();
        jiliobj.interactable = true ;
		Freebtn.color = new Color(255/255f,255/255f,255/255f,255/255f); 
		freet.color = new Color(26/255f,101/255f,145/255f,255/255f); 
    }

    
}
