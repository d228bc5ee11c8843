/*
 * Runs the one-time hint tutorial. startYd moves the value panel and the hint button under this
 * object so they appear above the dialog background, keeps their original parents, and starts
 * shaking the hint. Pressing the hint (hints) or backing out (backbtn) puts both back. Only the
 * hint path opens the reward dialog, whose Gotit grants coins and closes the tutorial through
 * guanbi.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using Model;

public class HintTutorial : MonoBehaviour
{
    public Transform ValuePanl, Hint, jb;

    public bool IsShowing = false;

    private GameObject tutorialDialog;
    private GameObject rewardTutorialDialog;

    private Transform hintButtonParent;
    private Transform valuePanelParent;
    private bool sflag = true;
    private bool _clicked;
    private Sequence myse;

    private GameHintBtn _gameHintBtn;

    /// <summary>
    /// Marks the tutorial as shown right away, so it is recorded even if the player leaves midway.
    /// Parents must be saved before reparenting, because backbtn and hintend restore from these
    /// fields.
    /// </summary>
    public void startYd()
    {
        IsShowing = true;
        GameDataManager.getInstance().SetHintTutorialShowed();
        gameObject.SetActive(true);
        valuePanelParent = ValuePanl.parent;
        ValuePanl.SetParent(this.transform);
        _gameHintBtn = Hint.GetComponent<GameHintBtn>();
        _gameHintBtn.SetHintInfoState(false);
        hintButtonParent = Hint.parent;
        Hint.SetParent(this.transform);
        tutorialDialog = this.transform.Find("Image").gameObject;
        tutorialDialog.SetActive(true);
        rewardTutorialDialog = this.transform.Find("Dialog").gameObject;
        rewardTutorialDialog.SetActive(false);
        ShareClass.dialogBackground.SetActive(true);
        StartCoroutine(shake());
    }

    /// <summary>
    /// Shakes the hint every 3 s until hints() clears sflag. Each shake is a new sequence, kept in
    /// myse so that a shake still running ends before the hint goes back to its own parent.
    /// </summary>
    IEnumerator shake()
    {
        Vector3 v = Hint.localPosition;
        while (sflag)
        {
            myse = DOTween.Sequence();
            myse.Append(Hint.DOLocalMoveX(v.x - 15, 0.15f));
            myse.Append(Hint.DOLocalMoveX(v.x + 15, 0.15f));
            myse.SetLoops(2, LoopType.Yoyo);
            yield return new WaitForSeconds(3);
        }
    }

    /// <summary>
    /// The button is disabled after hintend so the tutorial press cannot be repeated while the
    /// reward dialog shows; guanbi enables it again.
    /// </summary>
    public void hints()
    {
        sflag = false;
        hintend();
        Button Hbtn = Hint.GetComponent<Button>();
        Hbtn.interactable = false;
    }

    /// <summary>
    /// Leaves without a reward. It undoes startYd's reparenting and also clears the dialog
    /// background and hides the tutorial.
    /// </summary>
    public void backbtn()
    {
        ValuePanl.SetParent(valuePanelParent);
        ValuePanl.SetAsFirstSibling();
        // Passing true completes the running shake instead of leaving it mid-move, before the hint
        // returns to its own parent.
        myse.Kill(true);
        Hint.SetParent(hintButtonParent);
        Button Hbtn = Hint.GetComponent<Button>();
        Hbtn.interactable = true;
        _gameHintBtn.SetHintInfoState(true);
        this.gameObject.SetActive(false);
        ShareClass.dialogBackground.SetActive(false);
        IsShowing = false;
    }

    /// <summary>
    /// Restores both transforms like backbtn but keeps the tutorial and background up, opening the
    /// reward dialog instead.
    /// </summary>
    public void hintend()
    {
        IsShowing = false;
        ValuePanl.SetParent(valuePanelParent);
        ValuePanl.SetAsFirstSibling();
        myse.Kill(true);
        Hint.SetParent(hintButtonParent);
        rewardTutorialDialog.SetActive(true);
        Button Hbtn = Hint.GetComponent<Button>();
        Hbtn.interactable = true;
        _gameHintBtn.SetHintInfoState(true);
    }
    /// <summary>
    /// _clicked makes the 25-coin reward apply once, even if Gotit is pressed again during the 1.5
    /// s before guanbi closes the tutorial.
    /// </summary>
    public void Gotit()
    {
        if (_clicked)
            return;
        _clicked = true;
        SoundManager.Instance.playsound(0);
        CoinRecorder.single.addcoin(25, jb, 0f, true);
        Invoke("guanbi", 1.5f);
    }

    void guanbi()
    {
        Hint.GetComponent<Button>().interactable = true;
        this.gameObject.SetActive(false);
        ShareClass.dialogBackground.SetActive(false);
    }

    /// <summary>
    /// Relies on startYd having looked up the "Image" child first.
    /// </summary>
    internal void HideTutorialDialog()
    {
        this.tutorialDialog.SetActive(false);
    }
}
