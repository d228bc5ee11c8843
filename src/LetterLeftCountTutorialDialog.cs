/*
 * Tutorial dialog whose Close does nothing, so ordinary dialog closing cannot dismiss it. Only
 * RealCose closes the base dialog, runs the callback if one was given and destroys the object.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Action = System.Action;

public class LetterLeftCountTutorialDialog : wordScape.UI.dialog.Dialog
{
    public Transform Content;
    public Transform ClickAreaTransform;
    public Action OnDimiss;

    public void Show(Action onDimiss)
    {
        OnDimiss = onDimiss;
        base.Show();
        gameObject.SetActive(true);
    }
    
    private void FakeClose()
    {
    
    }


    public void RealCose()
    {
        base.Close();
        if (OnDimiss != null)
        {
            OnDimiss();
        }

        transform.localPosition = Vector3.zero;
        Destroy(gameObject);
    }

    public override void Close()
    {
        FakeClose();
    }
}
