/*
 * Dialog that sells a word's definition for coins. OkBtnClick opens billing when coins fall short.
 * Otherwise it records the word, deducts the price and shows WordDefinationDialog. Close hides the
 * root at once and destroys it after Content's 0.3-second shrink.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using wordScape.UI.dialog;
using valnoVex;


public class WordDefinationPurchaseDialog : Dialog
{

    public Transform Content;
    public Text Title;
    public Text CoinNumText;

    private int _coinNum;
    private string _word;

    public void Show(string word, int coinNum, string title)
    {
        base.Show();
        _word = word;
        _coinNum = coinNum;
        Title.text = title;
        CoinNumText.text = coinNum.ToString();
        gameObject.SetActive(true);
        AnimationUtil.GetDialogShowingAnimation(Content);
    }

    public override void Close()
    {
        base.Close();
        gameObject.transform.localScale = Vector3.zero;
        Content.DOScale(0f, 0.3f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public void OkBtnClick()
    {
        // Closing first still leaves the title and stored fields readable, because destruction
        // waits for the tween to finish.
        Close();
        if (CoinRecorder.coin < _coinNum)
        {
            BillingDialog.single.shangcbtn();
        }
        else
        {
            valnoVex.Singleton<WordMeaningModel>.getInstance().AddWord(_word);
            CoinRecorder.single.addcoin(-_coinNum, true);
            SingletonMono<DialogManager>.Instance.GetDialog<WordDefinationDialog>().Show(_word, Title.text);
        }
    }

    public void NoBtnClick()
    {
        Close();
    }
}
