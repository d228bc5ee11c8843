/*
 * Runs a prize wheel. Doaction(true, 0) shows the wheel and pulses clickbtn, Click spins it once,
 * random picks a result num, and the wheel turns to that result's sector. Result 0 opens panel 1,
 * where get hands over to offs and give closes the wheel. Other results credit hint[num - 1]
 * through jinbi.single.Setcoin and then close. Both closing paths hide the panel and zhepanl, then
 * call game.ClearandSet and RtUtil.popupDialog.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class choujiang : MonoBehaviour
{
    public Text hinttishi;
    public Transform clickbtn;
    public Transform lunpan;
    public Offsales offs;
    public Text hintText;
    public Button giveup;
    public Button Getbtn;
    public Transform[] _tran;
    private int num;
    public GameControl game;
    public GameObject zhepanl;
    private bool clickflag;
    private int[] hint = new int[] { 1, 2, 3, 5, 10 };
    private Vector3 vec = new Vector3(0.8f, 0.8f, 1);

    void random()
    {
        // Base odds over 0 to 99: below 45 gives 0, below 90 gives 1, 90 to 94 gives 2, 95 to 97
        // gives 3, 98 gives 4 and 99 gives 5.
        num = UnityEngine.Random.Range(0, 100);
        if (num < 45)
        {
            num = 0;
        }
        else
        if (num < 90)
        {
            num = 1;
        }
        else if (num < 95)
        {
            num = 2;
        }
        else if (num < 98)
        {
            num = 3;
        }
        else if (num < 99)
        {
            num = 4;
        }
        else
        {
            num = 5;
        }
        #region  随机算法
        //添加随机效果
        if (!PlayerPrefs.HasKey("choujiang"))
        {
            // The very first spin never gives 0. After that, the stored choujiang value is
            // positive after a 0 result and zero or negative after other results.
            if (num == 0)
            {
                num = 1;
            }
            PlayerPrefs.SetInt("choujiang", -1);
        }
        else if (num == 0 && PlayerPrefs.GetInt("choujiang") == 2)
        {
            num = 1;
            PlayerPrefs.SetInt("choujiang", -2);
        }
        else
        {
            // Example: the first spin rolls 0, becomes 1 and stores -1. The second rolls 1 and
            // stores 0. The third rolls 3 but is forced to 0 and stores 1. A 0 at value 1 stores
            // 2, and a 0 at value 2 becomes 1 and stores -2.
            int kk;
            if (num == 0)
            {
                kk = PlayerPrefs.GetInt("choujiang");
                if (kk < 0) kk = 1;
                else kk = 2;
                PlayerPrefs.SetInt("choujiang", kk);
            }
            else
            {
                kk = PlayerPrefs.GetInt("choujiang");
                if (kk > 0) kk = -1;
                else if (kk < 0) kk++;
                else
                {
                    kk = 1;
                    num = 0;
                }
                PlayerPrefs.SetInt("choujiang", kk);
            }
            #endregion

        }

    }

    public void Doaction(bool n, int num)
    {
        if (n)
        {
            _tran[num].DOScale(Vector3.one, 0.3f);
            if (num == 0)
            {
                clickflag = false;
                StartCoroutine(shuofang());
            }
        }
        else
        {
            _tran[num].DOScale(Vector3.zero, 0.3f);
        }

    }

    IEnumerator shuofang()
    {
        yield return new WaitForSeconds(0.3f);
        while (!clickflag)
        {
            clickbtn.DOScale(vec, 0.5f);
            yield return new WaitForSeconds(0.5f);
            clickbtn.DOScale(Vector3.one, 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void Click()
    {
        // clickflag allows one spin per showing and also ends the pulse loop.
        if (!clickflag)
        {
            clickflag = true;
            StartCoroutine(zhuan());
        }
    }

    IEnumerator zhuan()
    {
        random();
        // Range excludes 25, so the offset runs from -25 to 24. The 1800 adds five full turns, and
        // each result owns a 60-degree sector; for example, num 2 ends between 95 and 144 degrees.
        int angle = UnityEngine.Random.Range(-25, 25);
        angle += 1800 + 60 * num;
        lunpan.DORotate(new Vector3(0, 0, angle), 3, RotateMode.FastBeyond360).SetEase(Ease.InOutCirc);
        yield return new WaitForSeconds(4);
        Doaction(false, 0);
        yield return new WaitForSeconds(0.3f);
        // The wheel is reset to zero after it is hidden, so the next spin's angle starts from the
        // same base.
        lunpan.rotation = Quaternion.Euler(Vector3.zero);
        action();
    }

    void action()
    {
        if (num == 0)
        {
            Getbtn.enabled = true;
            giveup.enabled = true;
            Doaction(true, 1);
        }
        else
        {
            if (num == 1)
            {
                // hint maps results 1 to 5 onto 1, 2, 3, 5 and 10; only result 1 uses the singular
                // wording.
                hinttishi.text = string.Format("Congratulations!You get {0} more hint", hint[num - 1].ToString());
            }
            else
            {
                hinttishi.text = string.Format("Congratulations!You get {0} more hints", hint[num - 1].ToString());
            }
            hintText.text = "X " + hint[num - 1].ToString();
            StartCoroutine(addhint());
        }
    }

    public void get()
    {
        Doaction(false, 1);
        TORVONO.FlurryAnalytics.Instance.LogEvent("[SpecialSale]GameCj");

        Getbtn.enabled = false;
        giveup.enabled = false;
        offs.action();
    }

    public void give()
    {
        Doaction(false, 1);
        giveup.enabled = false;
        Getbtn.enabled = false;
        StartCoroutine(giveAction());
    }

    IEnumerator giveAction()
    {
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
        zhepanl.SetActive(false);
        game.ClearandSet();
        RtUtil.popupDialog();
    }


    IEnumerator addhint()
    {
        Doaction(true, 2);
        yield return new WaitForSeconds(1f);
        jinbi.single.Setcoin(hint[num - 1]);
        yield return new WaitForSeconds(1f);
        Doaction(false, 2);
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
        zhepanl.SetActive(false);
        game.ClearandSet();
        RtUtil.popupDialog();
    }
}
