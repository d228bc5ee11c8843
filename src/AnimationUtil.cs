/*
 * Extension tweens for dialog bodies: showing zeroes the scale and pops it to full size in 0.25 s,
 * and dismissing shrinks it, then recenters and deactivates it.
 */
using DG.Tweening;
using UnityEngine;

public static class AnimationUtil
{
  public static Tweener GetDialogShowingAnimation(this Transform transform)
  {
    transform.localScale = Vector3.zero;
    return transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
  }

  public static Tweener GetDialogDimissingAnimation(this Transform transform)
  {
    return transform.DOScale(0, 0.25f).OnComplete(() =>
    {
      transform.localPosition = Vector3.zero;
      transform.gameObject.SetActive(false);
    });
  }
}
