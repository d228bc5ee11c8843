/*
 * Shows a pooled popup when a word is found. Target words get one of six sprites for the current
 * language, and bonus words get a sprite indexed by the language value. Popups are reused from
 * _cloneList or cloned from gpro under praert. A single DOTween sequence animates one popup at a
 * time, and starting a new one kills it, which sends the old popup back to the pool.
 */
using System.Collections.Generic;
using DG.Tweening;
using Model;
using UnityEngine;
using valnoVex;

public class guli : MonoBehaviour
{
    public Sprite[] USSprites;

    public Sprite[] DESprites;

    public Sprite[] BonusSprites;

    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private readonly List<int> Lnum = new List<int> {0, 1, 2, 3, 4, 5};
    public guliimage gpro;

    public Transform praert;

    private int n;

    private List<guliimage> _cloneList = new List<guliimage>();

    private Sequence _sequence;

    /// <summary>
    /// Awake fills this with the US and DE arrays only.
    /// </summary>
    private Dictionary<LanguageType, Sprite[]> _languageSpriteDictionary = new Dictionary<LanguageType, Sprite[]>();

    // Use this for initialization
    private void Awake()
    {
        _languageSpriteDictionary.Add(LanguageType.US, USSprites);
        _languageSpriteDictionary.Add(LanguageType.DE, DESprites);
    }

    //点击单词后的动画显示
    public void ShowTargetWordFound()
    {
        // Integer Random.Range excludes the upper bound, so n is an index from 0 to 5.
        var n = Random.Range(0, 6);
        var g = get();

        if (n > 5)
        {
            n = 5;
        }
        g.SetImage(true, _languageSpriteDictionary[Singleton<GameDataManager>.getInstance().languageType][n]);
        startmove(g);
    }

    private void startmove(guliimage g)
    {
        CanvasGroup gp = g.transform.GetComponent<CanvasGroup>();
        Transform b = g.transform;
        Stop();
        b.localScale = Vector3.one;
        _sequence = DOTween.Sequence();
        // From() scales the popup up from 0 over 0.3 s and plays the particles when that ends. The
        // popup then holds for 0.7 s and fades to alpha 0 over 0.3 s.
        _sequence.Append(b.DOScale(0, 0.3f).From().OnComplete(() => { g.play(); }));
        _sequence.AppendInterval(0.7f);
        _sequence.Append(DOTween.To(() => gp.alpha, x => gp.alpha = x, 0, 0.3f));
        // Both kill and completion call OnAnimationStoped, which restores alpha, hides the popup
        // and returns it to the pool; the Contains check keeps it from being added twice.
        _sequence.OnKill(() => { OnAnimationStoped(g, gp); });
        _sequence.OnComplete(() => { OnAnimationStoped(g, gp); });
    }

    private void OnAnimationStoped(guliimage g, CanvasGroup gp)
    {
        gp.alpha = 1;
        g.gameObject.SetActive(false);
        if (!_cloneList.Contains(g))
            _cloneList.Add(g);
    }

    public void Stop()
    {
        if (_sequence != null)
        {
            _sequence.Kill();
        }
    }

    private guliimage get()
    {
        guliimage g;
        if (_cloneList.Count > 0)
        {
            g = _cloneList[0];
            _cloneList.RemoveAt(0);
        }
        else
        {
            var tran = Instantiate(gpro.transform, praert, false);
            g = tran.GetComponent<guliimage>();
            // New clones sit 60 units above the parent anchor, and reused ones keep their
            // position.
            g.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 60, 0);
        }
        g.gameObject.SetActive(true);
        g.transform.SetAsLastSibling();
        return g;
    }

    public void ShowBonusWordFound()
    {
        var g = get();
        g.SetImage(false, BonusSprites[(int)Singleton<GameDataManager>.getInstance().languageType]);
        startmove(g);
    }
}
