/*
 * Loops a pulse on the play button: each image scales from one back to its set scale while fading
 * to clear over 3 s. img2 starts 0.6 s after img1, and the cycle repeats every 3 s for as long as
 * the object stays active.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayBtnAnimatioController : MonoBehaviour {

    public Image img1;
    public Image img2;

    /// <summary>
    /// Unity stops coroutines when the object is deactivated, so each enable starts a fresh loop.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(playactor());
    }

    IEnumerator playactor()
    {
        while(true)
        {
            img1.transform.DOScale(Vector3.one, 3f).From();
            img1.color = new Color(1, 1, 1, 150f / 255f);
            img1.DOFade(0, 3f);
            yield return new WaitForSeconds(0.6f);
            img2.transform.DOScale(Vector3.one, 3f).From();
            img2.color = new Color(1, 1, 1, 200f / 255f);
            img2.DOFade(0, 3f);
            yield return new WaitForSeconds(2.4f);
        }
    }
}
