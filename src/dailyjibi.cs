/*
 * Animates bouncing coins. Each coin adds itself to a static list on Start and runs an endless
 * idle hop, and dong gives every listed coin a burst of faster, spinning hops. On each loop a
 * random height is drawn: the coin either waits 0.1 s or rises to that local y and drops back to
 * 80.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class dailyjibi : MonoBehaviour
{
    /// <summary>
    /// Not read or written in this class.
    /// </summary>
    public static bool flag = true;

    /// <summary>
    /// Static registry of every started coin; entries are added in Start and removed in OnDestroy.
    /// </summary>
    public static List<dailyjibi> jinbi = new List<dailyjibi>();

    // Use this for initialization
    private void Start()
    {
        jinbi.Add(transform.GetComponent<dailyjibi>());
        StartCoroutine("zidong");
    }

    private void OnDestroy()
    {
        jinbi.Remove(this);
    }

    public static void dong()
    {
        // Stops the idle loop by name and starts tiaodong twice for each coin, so two bursts
        // overlap.
        foreach (var coin in jinbi)
        {
            coin.td();
            coin.StopCoroutine("zidong");
            coin.td();
        }
    }

    public void td()
    {
        StartCoroutine(tiaodong());
    }

    private IEnumerator zidong()
    {
        while (true)
        {
            var n = Random.Range(150, 180);
            if (n % 2 == 1)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                // Truncation keeps s on a 0.02 grid: n=170 gives 17 × 0.02 = 0.34 s up and 0.34 s
                // down, plus a 136° spin over 0.68 s.
                float s = (int) (n / 500f * 50) * 0.02f;
                transform.DOBlendableRotateBy(new Vector3(0, 0, -400 * s), 2 * s, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                transform.DOLocalMoveY(n, s).SetEase(Ease.Linear);
                yield return new WaitForSeconds(s);
                transform.DOLocalMoveY(80, s).SetEase(Ease.Linear);
                yield return new WaitForSeconds(s);
            }
        }
    }

    private IEnumerator tiaodong()
    {
        float i = 0;
        float s = 0;
        // Counts to about 4 s, where each jump adds 2s. For example, n=201 gives s=0.2, which adds
        // 0.4 to the count while the coroutine waits 0.6 s.
        while (i < 4)
        {
            var n = Random.Range(150, 230);
            if (n % 2 == 0)
            {
                i += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                s = (int) (n / 1000f * 50) * 0.02f;
                transform.DOBlendableRotateBy(new Vector3(0, 0, -2000 * s), 2 * s, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                transform.DOLocalMoveY(n, s).SetEase(Ease.Linear);
                yield return new WaitForSeconds(s);
                transform.DOLocalMoveY(80, s).SetEase(Ease.Linear);
                yield return new WaitForSeconds(2 * s);
                i += 2 * s;
            }
        }
    }
}
