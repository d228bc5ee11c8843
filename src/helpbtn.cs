/*
 * Switches a button between two looks. set shows im[1], tints the optional text and fades the yin
 * glow in over 0.4 s and then out. clear restores im[0] and the normal text colour, so im needs at
 * least two sprites.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class helpbtn : MonoBehaviour
{
    public Sprite[] im;

    public Image yin;

    public Image btn;

    public Text text;

    public Color commonCharColor = Color.white;
    public Color activeCharColor = Color.white;
    public void set()
    {
        btn.sprite = im[1];
        StartCoroutine(yinactor());
        if (text != null)
            text.color = activeCharColor;
    }

    public void clear()
    {
        btn.sprite = im[0];
        if (text != null)
            text.color = commonCharColor;
    }

    /// <summary>
    /// The fade-out starts 0.4 s after the fade-in, so the glow lasts about 0.8 s.
    /// </summary>
    private IEnumerator yinactor()
    {
        yin.DOFade(1, 0.4f);
        yield return new WaitForSeconds(0.4f);
        yin.DOFade(0, 0.4f);
    }
}
