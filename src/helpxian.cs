/*
 * Shows or hides its own GameObject. set activates it before starting the coroutine, because
 * coroutines cannot start on inactive objects, and then fades yin in and out over 0.4 s each.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class helpxian : MonoBehaviour
{
    public Image yin;

    public void set()
    {
        gameObject.SetActive(true);
        StartCoroutine(yinactor());
    }

    public void clear()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator yinactor()
    {
        yin.DOFade(1, 0.4f);
        yield return new WaitForSeconds(0.4f);
        yin.DOFade(0, 0.4f);
    }
}
