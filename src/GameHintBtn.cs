/*
 * Drives the hint button: it shows the hint price, runs a countdown for a timed hint sale, and
 * shakes the button to draw attention. Start begins a once-per-second idle timer, the sale
 * countdown and a looping glow on yim. The countdown length is read from GameDataManager's sale
 * end time and recomputed on start, when the app regains focus, and after a sale badge lands on
 * the button. The idle counter and error count are static, so every instance and the static clear
 * share them.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using System;
using UnityEngine.UI;
/// <summary>
/// GameHintBtn.cs
/// 用途：显示hint按钮上的数值，和hint的购买，通过coinshop来管理余额
/// actor：五角星的shake方法
/// </summary>

public class GameHintBtn : MonoBehaviour
{

    private static readonly int SHAKE_INTERVAL_IN_SECOND = 12;

    /// <summary>
    /// Seconds left until the hint button shakes.
    /// </summary>
    /// <value>The shake interval in second.</value>
    private static int timenum = SHAKE_INTERVAL_IN_SECOND;
    /// <summary>
    /// The yim.
    /// </summary>
    public Image yim;
    /// <summary>
    /// The v.
    /// </summary>
    public Vector3 v;

    /// <summary>
    /// The error number.
    /// </summary>
    public static int errorNum = 0;

    /// <summary>
    /// The text that shows HINT price.
    /// </summary>
    public Text PriceText;

    /// <summary> 
    /// The text that show the remaining time of hint sale.
    /// </summary>
    public Text SaleTimeText;

    public Image saleTimeTextBg;

    private Vector2 _centerPosition = Vector2.zero;

    private Coroutine timeLeftCountingCoroutine;

    void Start()
    {
        timeMove();
        UpdateHintInfo();
        v = transform.localPosition;
        shan();
    }

    public void OnApplicationFocus(bool focus)
    {
        if(focus)
        {
            UpdateHintInfo();
        }
    }

    /// <summary>
    /// Writes the remaining time as mm:ss once per second, so 125 gives 02:05, then 02:04. When it
    /// reaches zero it hides the background, empties the text and reads the price again.
    /// </summary>
    System.Collections.IEnumerator Timerun(int timeLeft)
    {
        if(saleTimeTextBg != null)
        {
            saleTimeTextBg.enabled = true;
        }
        while (timeLeft > 0)
        {
            int minute = timeLeft / 60;
            int second = timeLeft % 60;
            SaleTimeText.text = string.Format("{0:00}:{1:00}", minute, second);
            --timeLeft;
            yield return new WaitForSeconds(1);
        }
        if(saleTimeTextBg != null)
        {
            saleTimeTextBg.enabled = false;
        }
        SaleTimeText.text = string.Empty;
        UpdatePrice();
    }

    /// <summary>
    /// Caps the sale at one hour. A stored end time further away is rewritten to now plus one hour
    /// and 3600 is returned. An end time already past gives zero or less, which UpdateHintInfo
    /// treats as no sale.
    /// </summary>
    private int GetCountingLeftSeconds()
    {
        DateTime saleEndTime = Model.GameDataManager.getInstance().GetHintSaleEndTime();
        TimeSpan timertamp = saleEndTime - DateTime.Now;
        if(timertamp.TotalSeconds > 3600)
        {
            Model.GameDataManager.getInstance().SetHintSaleEndTime(DateTime.Now.AddHours(1));
            return 3600;
        }
        return (int)timertamp.TotalSeconds;
    }

    public void UpdateHintInfo()
    {
        int timeLeftInSeconds = GetCountingLeftSeconds();
        // Stops any running countdown first, so repeated calls never leave two coroutines writing
        // the same text.
        if(timeLeftCountingCoroutine!=null)
        {
            StopCoroutine(timeLeftCountingCoroutine);
        }
        if(timeLeftInSeconds > 0)
        {
            timeLeftCountingCoroutine = StartCoroutine(Timerun(timeLeftInSeconds));
        }
        else
        {
            SaleTimeText.text = string.Empty;
        }
        if(saleTimeTextBg!= null)
        {
            // The countdown coroutine runs up to its first yield inside StartCoroutine, so the
            // text is already filled here whenever a sale is running.
            saleTimeTextBg.enabled = !string.IsNullOrEmpty(SaleTimeText.text);
        }
        UpdatePrice();
    }

    private void UpdatePrice()
    {
        PriceText.text = Model.GameStrady.getInstance().GetHintPrice().ToString();
    }

    public void ShowHintSale(Vector3 startPosition)
    {
        StartCoroutine(HintSaleCorutine(startPosition, 0));
    }

    /// <summary>
    /// Loads the sale badge prefab under the scene's Canvas and sends it along ArcMove's curve from
    /// startPosition to this button.
    /// </summary>
    System.Collections.IEnumerator HintSaleCorutine(Vector3 startPosition, float time, bool sound = true)
    {
        yield return new WaitForSeconds(time);
        GameObject hintSaleGameObject = (GameObject)Resources.Load("wordScape/Prefabs/HintSaleImage");
        Transform tran = GameObject.Instantiate(hintSaleGameObject, GameObject.Find("Canvas").transform,false).transform;
        tran.position = startPosition;
        ArcMove arcMove = tran.GetComponent<ArcMove>();
        arcMove.start = tran.position;
        arcMove.end = this.transform.position;
        // Matches ArcMove, whose progress grows by 2 per second and reaches the end after 0.5 s.
        // The sound therefore plays on arrival, and the refresh follows 0.05 s later.
        yield return new WaitForSeconds(0.5f);
        if(sound)
        {
            SoundManager.Instance.playsound(2);
        }
        yield return new WaitForSeconds(0.05f);
        UpdateHintInfo();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            GameHintBtn.timenum = SHAKE_INTERVAL_IN_SECOND;

        }
        // Five counted errors shake the button at once. shake resets the count through clear, so
        // it fires once per five errors.
        if (errorNum == 5)
        {
            shake();
        }


    }
    /// <summary>
    /// Sets the shake interval in second. works in this way:
    /// 1. Set timenum = SHAKE_INTERVAL_IN_SECOND when game start.
    /// 2. Updates timenum in timeMove() which get invoked periodically.
    /// 3. When the value of timenum dwindles to 0, shake hint button.
    /// 4. Everytime user presses on any button, reset timenum to SHAKE_INTERVAL_IN_SECOND.
    /// </summary>
    void timeMove()
    {
        // Schedules the next tick before anything else, so the one-second timer keeps running even
        // while the dialog background pauses the countdown.
        Invoke("timeMove", 1);
        if (ShareClass.dialogBackground.activeSelf == true)
        {
            return;
        }
        else
        {
            timenum--;
            if (timenum == 0)
            {
                shake();
            }
        }
    }

    void shan()
    {
        // Fades yim in and then out, 1.5 s each, repeating forever as a 3 s cycle.
        Sequence se = DOTween.Sequence();

        se.Append(yim.DOFade(1, 1.5f));
        se.Append(yim.DOFade(0, 1.5f));
        se.OnComplete(delegate()
        {
            yim.color = new Color(1, 1, 1, 0);
        });
        se.SetLoops(-1);

    }

    void shake()
    {
        yim.color = Color.white;
        Sequence se = DOTween.Sequence();
        // Moves 15 units left of the stored position v, then 15 right. The loop plays this forward
        // and then reversed, after which v is set back exactly.
        se.Append(transform.DOLocalMoveX(v.x - 15, 0.15f));
        se.Append(transform.DOLocalMoveX(v.x + 15, 0.15f));
        se.SetLoops(2, LoopType.Yoyo);
        se.OnComplete(delegate()
        {
            transform.localPosition = v;
        });
        clear();
    }

    public static void clear()
    {
        timenum = SHAKE_INTERVAL_IN_SECOND;
        errorNum = 0;
    }

    /// <summary>
    /// Hides or shows the price and the sale text together. The background is shown only when
    /// enabled and a countdown text is present.
    /// </summary>
    public void SetHintInfoState(bool enable)
    {
        PriceText.transform.parent.gameObject.SetActive(enable);
        SaleTimeText.gameObject.SetActive(enable);
        if(saleTimeTextBg != null)
        {
            saleTimeTextBg.enabled = enable && !string.IsNullOrEmpty(SaleTimeText.text);
        }
    }

    /// <summary>
    /// Caches yim's world position on the first call. Vector2.zero marks the cache as empty, so a
    /// yim at the origin is read again on every call.
    /// </summary>
    public Vector2 GetCenterPosition()
    {
        if (_centerPosition == Vector2.zero)
        {
            _centerPosition = yim.transform.position;
        }
        return _centerPosition;
    }
}
