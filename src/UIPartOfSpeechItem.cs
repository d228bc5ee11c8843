/*
 * Shows one part of speech with its numbered meanings, then sizes itself to the laid-out meaning
 * rows once the frame ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPartOfSpeechItem : MonoBehaviour
{
    public Text PartOfSpeechItemText;

    public GameObject MeaningsObject;

    public GameObject PrefabMeaning;

    public void Set(PartOfSpeechMeaning partOfSpeechItem, int count)
    {
        PartOfSpeechItemText.text = "- " + (!string.IsNullOrEmpty(partOfSpeechItem.PartOfSpeech)
                                        ? partOfSpeechItem.PartOfSpeech
                                        : string.Empty);
        for (int i = 0; i < partOfSpeechItem.MeaningList.Count; ++i)
        {
            GameObject meaning = Instantiate(PrefabMeaning, MeaningsObject.transform, false);
            var meaningItem = meaning.GetComponentsInChildren<Text>();
            // Numbering continues from count: with 2 earlier meanings, three new ones read 3., 4.
            // and 5. The meaning prefab needs at least two Text children, with the number first.
            meaningItem[0].text = (count + i + 1) + ". ";
            meaningItem[1].text = partOfSpeechItem.MeaningList[i];
        }
    }

    void Start()
    {
        StartCoroutine(SetHeight());
    }

    /// <summary>
    /// Layout settles only at the end of the frame. Each row and the container are rebuilt so the
    /// preferred height is current, 50 is added as padding, and the parent is rebuilt so the items
    /// after this one shift. The parent must be a RectTransform.
    /// </summary>
    IEnumerator SetHeight()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        yield return new WaitForEndOfFrame();
        RectTransform layoutTranform = MeaningsObject.GetComponent<RectTransform>();
        foreach (Transform child in MeaningsObject.transform)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(child.GetComponent<RectTransform>());
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutTranform);
        float height = LayoutUtility.GetPreferredHeight(layoutTranform);
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height + 50);
        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform) transform.parent);
    }
}
