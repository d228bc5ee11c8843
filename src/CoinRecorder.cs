/*
 * Keeps a static coin balance copied from GameDataManager and shows it in jinbitext. The plain
 * addcoin applies a change at once. The Vector3 and Transform overloads save the final total
 * immediately, then run coroutines that fly coin prefabs to the counter and step the shown number
 * up to that total. Awake records the sibling index so the animated path can bring this object to
 * the front and restore its order afterwards.
 */
using System.Collections;
using DG.Tweening;
using Model;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class CoinRecorder : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and starts at -1, so coin is only meaningful after UpdateCoins has
    /// run.
    /// </summary>
    private static int jinbinum = -1;

    public static CoinRecorder single;
    public Text jinbitext;

    public Transform jibiArc;

    public Image jinbiyun;

    private int _siblingIndex;
    public static int coin
    {
        get
        {
            return jinbinum;
        }
    }
    // Use this for initialization
    private void Awake()
    {
        single = this;
        UpdateCoins();
        _siblingIndex = transform.GetSiblingIndex();
    }

    public void UpdateCoins()
    {
        jinbinum = Singleton<GameDataManager>.getInstance().GetCoins();
        jinbitext.text = jinbinum.ToString();
    }
    private void OnEnable()
    {
        single = this;
        jinbitext.text = jinbinum.ToString();
    }

    /// <summary>
    /// Negative n spends coins, and the balance is clamped at 0 before saving. Whenever the result
    /// is below 120, the no-hint count goes up by one and Special is notified, even when coins were
    /// added.
    /// </summary>
    public void addcoin(int n, bool sound = true)
    {
        jinbinum += n;

        if (jinbinum < 0)
        {
            jinbinum = 0;
        }

        jinbitext.text = jinbinum.ToString();
        Singleton<GameDataManager>.getInstance().SetCoins(jinbinum);
        if (jinbinum < 120)
        {
            Singleton<GameDataManager>.getInstance().SetNoHintCount(Singleton<GameDataManager>.getInstance().GetNoHintCount() + 1);
            Special.single.isSpecial();
        }

        if (n > 0)
        {
            if (sound)
                SoundManager.Instance.playsound(2);
        }
    }

    public void addcoin(int num, Transform parentTransform, float delay, bool sound = true)
    {
        addcoin(num, parentTransform.position, delay, sound);
    }

    public void addcoin(int num, Vector3 startPosition, float delay, bool sound = true)
    {
        // z is the number of flying coins and t the step added per coin: under 10 coins there is
        // one coin per unit, otherwise 10 coins each adding num/10. For example, num=35 gives
        // t=3.5, and the last step is forced to the exact total.
        float t = 0;
        int z = num;
        if (num < 10)
        {
            t = 1;
        }
        else
        {
            t = num / 10f;
            z = 10;
        }

        float donum = jinbinum;

        transform.SetAsLastSibling();
        for (var j = 0; j < z; j++)
        {
            delay += 0.1f;
            if (j == z - 1)
            {
                donum = jinbinum + num;
            }
            else
            {
                donum += t;
            }

            StartCoroutine(addactor(startPosition, delay, (int) donum, j == z - 1, sound));
        }

        // Saved before any animation runs; this path does no clamping and no no-hint counting.
        jinbinum += num;
        Singleton<GameDataManager>.getInstance().SetCoins(jinbinum);
    }

    private IEnumerator addactor(Vector3 startPosition, float time, int _num, bool end = false, bool sound = true)
    {
        yield return new WaitForSeconds(time);

        var tran = Instantiate(jibiArc, GameObject.Find("Canvas").transform, false);
        tran.position = startPosition;
        tran.GetComponent<ArcMove>().end = jinbiyun.transform.position;
        // Half a second after spawning, the label jumps to this coin's step value and jinbiyun
        // flashes for 0.05 s each way.
        yield return new WaitForSeconds(0.5f);
        jinbitext.text = _num.ToString();
        if (sound)
            SoundManager.Instance.playsound(2);
        jinbiyun.DOFade(1, 0.05f);
        yield return new WaitForSeconds(0.05f);
        jinbiyun.DOFade(0, 0.05f);
        if (end)
            transform.SetSiblingIndex(_siblingIndex);
    }
}
