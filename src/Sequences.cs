/*
 * Plays a four-loop yoyo sequence: rise while rotating, then squash, with a relative X move
 * spanning both steps.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Sequences : MonoBehaviour {
    public Transform target;

    void Start() {
        Sequence s = DOTween.Sequence();
        s.Append(target.DOMoveY(2, 1));
        s.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        s.Append(target.DOScaleY(.2f, 1));
        // s.Duration() is 2 at this point.
        s.Insert(0, target.DOMoveX(4, s.Duration()).SetRelative());
        s.SetLoops(4, LoopType.Yoyo);
    }
}
