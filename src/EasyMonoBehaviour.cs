/*
 * Base class with small helpers for UI behaviours: RectTransform and rect lookups, an empty-string
 * test, and a delayed action run by coroutine only when every ancestor is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class EasyMonoBehaviour : MonoBehaviour
{
    public RectTransform GetRectTransform()
    {
        return GetComponent<RectTransform>();
    }

    public RectTransform GetRectTransform(GameObject g)
    {
        return g.GetComponent<RectTransform>();
    }

    public Rect GetRect(GameObject g)
    {
        return GetRectTransform(g).rect;
    }
    public Rect GetRect(Transform tf)
    {
        return (tf as RectTransform).rect;
    }

    public bool IsEmpty(string s)
    {
        return (s == null || s.Length == 0);
    }

    /// <summary>
    /// Checks ancestors only, not this object itself, and returns false as soon as any parent has
    /// activeSelf off.
    /// </summary>
    public bool InActiveNode()
    {
        Transform t = transform.parent;
        while (t != null)
        {
            if (!t.gameObject.activeSelf)
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }

    public Coroutine DelayInvoke(float delay, Action action)
    {
        // Unity cannot start a coroutine on an inactive object, so null is returned instead and
        // the action never runs.
        if (InActiveNode())
        {
            return StartCoroutine(_DelayInvoke(delay, action));
        }
        else
        {
            return null;
        }
    }

    protected IEnumerator _DelayInvoke(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Always returns null, so callers can stop and clear a stored handle in one assignment, as in
    /// c = SafeStopCoroutine(c).
    /// </summary>
    public Coroutine SafeStopCoroutine(Coroutine coroutine)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        return null;
    }
}
