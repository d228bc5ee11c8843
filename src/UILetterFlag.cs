/*
 * Flag overlay on a letter. Show picks a sprite by mode and starts it at alpha 0; callers then set
 * its opacity with SetImageAplha or fade it out with DoFade.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILetterFlag : MonoBehaviour
{
    public Sprite[] FlagSprites;
    public Image BoarderImage;
    public Image FlagImage;
    private RectTransform _rectTransform;

    public void SetImageAplha(float alpha)
    {
        var color = BoarderImage.color;
        color.a = alpha;
        BoarderImage.color = color;
        color = FlagImage.color;
        color.a = alpha;
        FlagImage.color = color;
    }

    public void DoFade(float time)
    {
        var sequence = DOTween.Sequence();
        sequence.Append(BoarderImage.DOFade(0, time)).Join(FlagImage.DOFade(0, time)).Play();
    }

    RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }

    /// <summary>
    /// Pins the overlay to its parent's edges by zeroing both offsets, so it covers the parent at
    /// any size.
    /// </summary>
    public void Resize()
    {
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.offsetMax = new Vector2(0, 0);
        rectTransform.offsetMin = new Vector2(0, 0);
    }

    public void Show(int mode)
    {
        // mode must be a valid index into FlagSprites.
        FlagImage.sprite = FlagSprites[mode];
        SetImageAplha(0);
    }
}
