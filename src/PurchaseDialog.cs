/*
 * Confirmation dialog for a coin purchase or for an action paid by watching a video. Each open
 * instance is added to a static list, and CloseShowingDialog closes the newest one; Close and
 * OnDestroy both remove the instance from the list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseDialog : wordScape.UI.dialog.Dialog
{
    public Transform Content;

    public Text Title;
    
    public Text CoinNumText;

    public GameObject CoinImage;
    public GameObject VideoImage;
    private int _coinNum;
    
    public Text MessageText;

    private Action _okAction;

    private Action _coinLessThanPriceAction;
    
    public void Show(int coinNum, string title, string message, Action okAction, Action coinLessThanPriceAction = null)
    {
        CoinImage.SetActive(true);
        VideoImage.SetActive(false);
            base.Show();
        _coinNum = coinNum;
        _coinLessThanPriceAction = coinLessThanPriceAction;
        Title.text = title;
        CoinNumText.text = coinNum.ToString();
        _okAction = okAction;
        MessageText.text = message ;
        gameObject.SetActive(true);
        AnimationUtil.GetDialogShowingAnimation(Content);
        if (!dialogList.Contains(this))
        {
            dialogList.Add(this);
        }
    }

    public void ShowByWatchingVideo(string title, string message, Action okAction)
    {
        // A price of 0 makes the balance check in OkBtnClick compare the coins against zero.
        _coinNum = 0;
        CoinImage.SetActive(false);
        VideoImage.SetActive(true);
        base.Show();
        Title.text = title;
        _okAction = okAction;
        MessageText.text = message;
        gameObject.SetActive(true);
        AnimationUtil.GetDialogShowingAnimation(Content);
        if (!dialogList.Contains(this))
        {
            dialogList.Add(this);
        }
    }

    public override void Close()
    {
        base.Close();
        // The root is hidden at once, while the content shrinks over 0.3 s before the object is
        // destroyed.
        gameObject.transform.localScale = Vector3.zero;
        Content.DOScale(0, 0.3f).OnComplete(() => { Destroy(gameObject); });
        dialogList.Remove(this);
    }

    public void OkBtnClick()
    {
        // With too few coins, a supplied handler runs and the dialog stays open; without a
        // handler, the store opens and the dialog closes. The ok action runs only when the balance
        // covers the price.
        if (CoinRecorder.coin < _coinNum)
        {
            if (_coinLessThanPriceAction != null)
            {
                _coinLessThanPriceAction();
            }
            else
            {
                BillingDialog.single.shangcbtn();
                Close();
            }

            return;
        }

        if (_okAction != null)
        {
            _okAction();
        }

        Close();
    }

    public void NoBtnClick()
    {
        Close();
    }

    public void OnDestroy()
    {
        dialogList.Remove(this);
    }

    private static List<PurchaseDialog> dialogList = new List<PurchaseDialog>();

    /// <summary>
    /// Returns true when a dialog was closed, so callers can tell whether anything was dismissed.
    /// </summary>
    public static bool CloseShowingDialog()
    {
        if (dialogList.Count > 0)
        {
            dialogList[dialogList.Count - 1].Close();
            return true;
        }

        return false;
    }
}
