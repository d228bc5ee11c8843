/*
 * Tutorial dialog that sets the shared panel flag and places a click area at the given size and
 * world position. Close does nothing, so only RealCose dismisses it: RealCose clears the flag,
 * runs the callback if one was given and destroys the object.
 */
using System;
using UnityEngine;
using valnoVex;

public class FlyBonusTutorialDialog : wordScape.UI.dialog.Dialog
{
    public Transform Content;

    public Transform ClickAreaTransform;

    public Action OnDimiss;

    public void Show(Action onDimiss, Vector2 showAreaSize, Vector2 showAreaWorldPosition)
    {
        ShareClass.Epanlf = true;
        OnDimiss = onDimiss;
        base.Show();
        gameObject.SetActive(true);
        ClickAreaTransform.GetComponent<RectTransform>().sizeDelta = showAreaSize;
        ClickAreaTransform.position = showAreaWorldPosition;
    }


    private void FakeClose()
    {
    }

    public void RealCose()
    {
        base.Close();
        ShareClass.Epanlf = false;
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
