/*
 * Dialog that animates its content in on Show and, on Close, animates it out and then destroys
 * itself; the OK button closes it and hands off to BillingDialog.single.shangcbtn.
 */
using valnoVex;
using DG.Tweening;
using wordScape.UI.dialog;
using UnityEngine;

public class RemoveAdDialog : Dialog
{
    public Transform Content;

    public override void Show()
    {
        base.Show();
        this.gameObject.SetActive(true);
        AnimationUtil.GetDialogShowingAnimation(Content);
    }

    public override void Close()
    {
        base.Close();
        AnimationUtil.GetDialogDimissingAnimation(Content).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public void OkBtnClick()
    {
        Close();
        BillingDialog.single.shangcbtn();
    }
}
