/*
 * While enabled, loops a 2.2-second pulse. Each image tweens from unit scale back to its current
 * scale and is given a set alpha, with img2 starting 0.3 seconds after img1, and then both fade
 * out.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class playbtn : MonoBehaviour
{
    public Image img1;
    public Image img2;

    private void OnEnable()
    {
        StartCoroutine(playactor());
    }
    IEnumerator playactor()
    {

        while (true)
        {
            img1.transform.DOScale(Vector3.one, 1.5f).From();
            img1.color = new Color(1, 1, 1, 73f / 255);
            yield return new WaitForSeconds(0.3f);
            img2.transform.DOScale(Vector3.one, 1.5f).From();
            img2.color = new Color(1, 1, 1, 104f / 255);
            yield return new WaitForSeconds(1);

            img1.DOFade(0, 0.5f);
            yield return new WaitForSeconds(0.2f);
            img2.DOFade(0, 0.5f);
            yield return new WaitForSeconds(0.7f);

        }
    }
}
