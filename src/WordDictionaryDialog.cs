/*
 * Lists puzzle words as clickable text entries and passes the clicked word's item to a callback.
 * Close plays the dismissal animation and then destroys the dialog; OkBtnClick also opens the
 * store.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class WordDictionaryDialog : wordScape.UI.dialog.Dialog
{
    public Transform Content;
    
    public Transform WordDefinationContent;
    
    public GameObject WordDictionaryItem;
    
    public Text Title;

    private Action<PuzzleItem> _clickAction;
    
    public void Show(List<PuzzleItem> wordList,Action<PuzzleItem> clickAction)
    {
        base.Show();
        InitWordDefination(wordList);
        // The listeners read this field only when clicked, so setting it after the list is built
        // still works.
        _clickAction = clickAction;
        gameObject.SetActive(true);
        AnimationUtil.GetDialogShowingAnimation(Content);
    }

    private void InitWordDefination(List<PuzzleItem> puzzleList)
    {
        foreach (PuzzleItem puzzleItem in puzzleList)
        {
            var text = Instantiate(WordDictionaryItem, WordDefinationContent, false).GetComponent<Text>();
            text.text = puzzleItem.puzzle;
            // Each listener captures the item of its own pass, so each entry reports its own word.
            text.GetComponent<Button>().onClick.AddListener(() =>
            {
                _clickAction(puzzleItem);    
            });
        }
    }

    public override void Close()
    {
        base.Close();
        AnimationUtil.GetDialogDimissingAnimation(Content).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
    
    public void OkBtnClick() {
        Close();
        BillingDialog.single.shangcbtn();
    }
}
