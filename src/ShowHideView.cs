/*
 * Base view whose show and hide steps are virtual hooks. Enabling the object runs DoShow with
 * AfterDoShow, which can start an auto-hide timer. Hide runs DoHide with AfterDoHide, which
 * deactivates the object, calls onHide and can destroy it. Overrides can postpone the after-step,
 * for example for an animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowHideView : EasyMonoBehaviour
{

    public System.Action onHide;
    public bool useBlackOverlay = true;
    public bool destroyOnHide = false;
    public bool autoHide = false;
    public float stayDuration;

    private Coroutine delayHideCoroutine;

    public virtual void DoShow(Action afterDoShow)
    {
        if (afterDoShow != null)
            afterDoShow();
    }

    public virtual void AfterDoShow()
    {
        if (autoHide)
            delayHideCoroutine = DelayInvoke(stayDuration, Hide);
    }

    /// <summary>
    /// Turns autoHide on and restarts the timer, replacing any delayed hide that is still pending.
    /// </summary>
    public virtual void HideDelay(float duration)
    {
        stayDuration = duration;
        if (delayHideCoroutine != null)
        {
            StopCoroutine(delayHideCoroutine);
        }

        if (autoHide == false)
            autoHide = true;
        delayHideCoroutine = DelayInvoke(stayDuration, Hide);
    }

    public virtual void DoHide(Action afterDoHide)
    {
        if (afterDoHide != null)
            afterDoHide();
    }

    protected virtual void AfterDoHide()
    {
        gameObject.SetActive(false);
        if (onHide != null)
            onHide();
        if (destroyOnHide)
            Destroy(gameObject);
    }

    protected virtual void OnEnable()
    {
        DoShow(AfterDoShow);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        DoHide(AfterDoHide);
    }

    /// <summary>
    /// Cancels a pending auto-hide so it cannot run Hide a second time after this call.
    /// </summary>
    public void HideNow()
    {
        if (delayHideCoroutine != null)
        {
            StopCoroutine(delayHideCoroutine);
            delayHideCoroutine = null;
        }

        Hide();
    }
}
