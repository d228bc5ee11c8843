/*
 * Shows the meanings of one word as one part-of-speech block per group. The static field remembers
 * the first instance shown, so CloseShowing can close it from outside; Close clears the field and
 * destroys the object after the dismissal animation.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class WordDefinationDialog : wordScape.UI.dialog.Dialog
{
	private static WordDefinationDialog showing;
	public Transform Content;
    
    public Transform WordDefinationContent;

    public GameObject PrefabpartOfSpeechItem;
    
    public Text Title;

    public void Show(string word, string title)
    {
        base.Show();
        Title.text = title;
        List<PartOfSpeechMeaning> partOfSpeechItemList =
            WordMeaningModel.getInstance().GetPartOfSpeechMeaningList(word);
        InitWordDefination(partOfSpeechItemList);
        gameObject.SetActive(true);
        AnimationUtil.GetDialogShowingAnimation(Content);
	    // A second dialog opened while one is remembered is not tracked.
	    if (showing == null)
	    {
		    showing = this;
	    }
    }

    private void InitWordDefination(List<PartOfSpeechMeaning> partOfSpeechItemList)
    {
        int count = 0;
        foreach (PartOfSpeechMeaning partOfSpeechItem in partOfSpeechItemList)
        {
            UIPartOfSpeechItem item = Instantiate(PrefabpartOfSpeechItem, WordDefinationContent, false).GetComponent<UIPartOfSpeechItem>();
            item.Set(partOfSpeechItem, count);
            // Passing the running total makes meaning numbers continue across blocks instead of
            // starting again at 1.
            count += partOfSpeechItem.MeaningList.Count;
        }
    }

    public override void Close()
    {
        base.Close();
        AnimationUtil.GetDialogDimissingAnimation(Content).OnComplete(() =>
        {
	        Destroy(gameObject);
        });
	    if (showing == this)
	    {
		    showing = null;
	    }
    }

    public static bool CloseShowing()
    {
	    // Returns false when no dialog is remembered, and true once the close has started.
	    if (showing == null)
	    {
		    return false;
	    }
	    showing.Close();
		return true;
    }
}
