/*
 * Draws the links between selected letters. Each change call matches the visible segments to
 * LetterBtn.keys by adding or removing one segment. Removed segments are hidden and pooled for
 * reuse, and xline follows from the last key.
 */
using System.Collections.Generic;
using UnityEngine;

public class lines : MonoBehaviour
{
    public Xline xline;
    public Transform sline;

    private readonly List<sline> _backupLinesForConnecting = new List<sline>();
    private readonly List<sline> _linesConnected = new List<sline>();

    void Start()
    {
        //LetterBtn中需要一个line
        LetterBtn.line = this;
    }

    /// <summary>
    /// Compares key count with segment count. With three keys and one segment, it links key two to
    /// key three. With two keys and two segments, a key was removed, so the last segment returns to
    /// the pool.
    /// </summary>
    public void change()
    {
        int index = LetterBtn.keys.Count;
        Vector2 vec1 = LetterBtn.keys[index - 1].Rect.anchoredPosition;
        xline.setPoint(vec1);

        if (_linesConnected.Count > index - 1)//退减
        {
            int lineIndex = _linesConnected.Count - 1;
            sline l = _linesConnected[lineIndex];
            l.gameObject.SetActive(false);
            _linesConnected.RemoveAt(lineIndex);
            _backupLinesForConnecting.Add(l);
        }
        else//连接下一个
        {
            if (index < 2)
            {
                return;
            }
            sline l = getsline();
            Vector2 vec2 = LetterBtn.keys[index - 2].Rect.anchoredPosition;
            l.setPosition(vec2, vec1);
            _linesConnected.Add(l);
        }
    }

    sline getsline()
    {
        sline temp = null;
        if (_backupLinesForConnecting.Count > 0)
        {
            temp = _backupLinesForConnecting[0];
            _backupLinesForConnecting.RemoveAt(0);
        }
        else
        {
            Transform T = GameObject.Instantiate(sline, this.transform, false);
            // Sibling index 1 keeps new segments just after the first child, behind later
            // siblings.
            T.SetSiblingIndex(1);
            temp = T.GetComponent<sline>();
        }
        return temp;
    }

    public void clear()//清空锁线
    {
        foreach (var l in _linesConnected)
        {
            l.gameObject.SetActive(false);
            _backupLinesForConnecting.Add(l);
        }
        _linesConnected.Clear();
        xline.gameObject.SetActive(false);
    }
}
