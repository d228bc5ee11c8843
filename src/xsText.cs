/*
 * Shows the word being spelled in a pill that grows with its length, and animates the finished
 * word's letters flying away. UpdateText rebuilds str from LetterBtn.keys and sizes the pill at 53
 * units per character, and cuowu shakes the pill and hides it. The fly methods call Textbuild,
 * which fills the now list with one pooled Text per character, then start a move coroutine per
 * letter toward the target positions or the bonus button. Finished letters and bonus stars go back
 * to pools for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class xsText : MonoBehaviour
{
  public RectTransform rect;
  public string str;

  public Text text;
  public Transform Game;
  private RectTransform _displayTextRectTransform;
  private List<Text> now = new List<Text>();
  /// <summary>
  /// This is a pool of hidden letter Texts: get takes from the front and move returns letters after
  /// their flight.
  /// </summary>
  private readonly List<Text> _backUpTexts = new List<Text>();

  private List<Image> bonus;
  private List<Image> backupBonusStars = new List<Image>();

  [HideInInspector]
  public Transform BonusBtnTransform;

  public GameObject PrefabBonusStar;

  public Transform textpre;

  void Start()
  {
      _displayTextRectTransform = text.GetComponent<RectTransform>();
  }

  private static readonly int singleTextWidth = 53;

  private int _displayTextWidth;

  public void UpdateText()
  {
    rect.gameObject.SetActive(true);
      str = string.Empty;
    foreach (var v in LetterBtn.keys)
    {
      str += v.tvalue;
    }
    text.text = str;

      // A 4-letter word gives text 212 wide, and the pill's width becomes its height plus that, so
      // a pill 100 high becomes 312 wide.
      _displayTextWidth = str.Length*singleTextWidth;
      _displayTextRectTransform.sizeDelta = new Vector2(_displayTextWidth, _displayTextRectTransform.sizeDelta.y);
      rect.sizeDelta = new Vector2(rect.sizeDelta.y + _displayTextWidth, rect.sizeDelta.y);
  }

  public void cuowu()
  {
    Sequence sequence = DOTween.Sequence();
    sequence.Append(rect.DOLocalMoveX(-10, 0.1f));
    sequence.Append(rect.DOLocalMoveX(10, 0.1f));
    // SetLoops(2, Yoyo) plays the shake forward, then reversed, before the pill is recentered and
    // hidden and str is cleared.
    sequence.SetLoops(2, LoopType.Yoyo).OnComplete(() =>
      {
          rect.anchoredPosition = new Vector2(0, 0);
          rect.gameObject.SetActive(false);
          str = null;
      });
  }

  public void Clear()
  {
    //清除单词
    rect.gameObject.SetActive(false);
    // str is null after Clear or cuowu, so Textbuild needs UpdateText to run first.
    str = null;
  }

  private Text get()
  {
    Text letter;
    if (_backUpTexts.Count > 0)
    {
      letter = _backUpTexts[0];
      _backUpTexts.RemoveAt(0);
    }
    else
    {
      Transform tt = Instantiate(textpre);
      tt.SetParent(Game);
      letter = tt.GetComponent<Text>();
    }
    // New or reused letters start at the pill with zero scale, which keeps them invisible until
    // move gives them a scale.
    letter.transform.position = rect.position;
    letter.transform.localScale = Vector2.zero;
    return letter;
  }

  private Image GetBonusStar()
  {
    Image star;
    if (backupBonusStars.Count > 0)
    {
      star = backupBonusStars[0];
        star.gameObject.SetActive(true);
      backupBonusStars.RemoveAt(0);
    }
    else
    {
      var trans = Instantiate(PrefabBonusStar, BonusBtnTransform, false).transform;
      star = trans.GetComponent<Image>();
    }
    return star;
  }

  IEnumerator starAnimation(int n, Image star)
  {
    // Star n waits 0.3+0.2n s, so the three stars start at 0.3, 0.5 and 0.7 s.
    var time = 0.3f + 0.2f*n; 
    yield return new WaitForSeconds(time);
    star.transform.DOScale(2, 0.6f);
    star.DOFade(0.2f, 0.6f);
    yield return new WaitForSeconds(0.6f);
    // Scale and color are reset before pooling, so GetBonusStar hands out a star in its starting
    // look.
    star.transform.localScale = Vector2.one;
    star.color = Color.white;
    star.gameObject.SetActive(false);
    backupBonusStars.Add(star);
  }

  public void ShowLettersFlyToPositions(List<Vector2> position, float vSize)
  {
    Textbuild();
    // The end scale is vSize divided by 100, so a vSize of 80 leaves each letter at scale 0.8.
    float scal = vSize / 100;
    var startPoisitons = GetDisplayTextCharPosition(position.Count);
    // position needs at least one entry per letter in str.
    for (int i = 0; i < now.Count; i++)
    {
        StartCoroutine(move(startPoisitons[i], position[i], scal, i));
    }
    // Clearing right away is fine because each move coroutine reads now[n] before its first yield.
    now.Clear();
  }

  private List<Vector2> GetDisplayTextCharPosition(int count)
  {
      _displayTextWidth = singleTextWidth * count;
      // Centers start half the total width left of the text center and step 53 apiece, so 3 chars
      // span 159 and sit at -53, 0 and +53.
      Vector2 displayBorderStartPosition = text.transform.localPosition - new Vector3((float) (0.5*_displayTextWidth), 0);
      var charPosition = new List<Vector2>();
      for (int i = 0; i < count; ++i)
      {
          Vector3 charLocalPosition = displayBorderStartPosition + new Vector2(singleTextWidth * (i + 0.5f), 0);
          charPosition.Add(text.transform.TransformPoint(charLocalPosition));
      }
      return charPosition;
  }

  public void ShowLettersFlyToBonusWords()
  {
    Textbuild();
    var startPoisitons = GetDisplayTextCharPosition(now.Count);
    for (int i = 0; i < now.Count; i++)
    {
      // All letters fly to the bonus button at half scale while three stars animate there.
      StartCoroutine(move(startPoisitons[i], BonusBtnTransform.position, 0.5f, i));
    }
    for (int i = 0; i < 3; ++i)
    {
      StartCoroutine(starAnimation(i, GetBonusStar()));
    }
    now.Clear();
  }

  IEnumerator move(Vector2 startPosition, Vector2 position, float scal, int n)
  {
    Text t = now[n];
    // The start position from GetDisplayTextCharPosition replaces the one Textbuild set.
    t.transform.position = startPosition;
    t.transform.localScale = Vector3.one;
    // Letter n waits 0.1n s, so the letters leave one after another, and the first still waits one
    // frame.
    if (n == 0)
    {
      yield return null;
    }
    else
    {
      yield return new WaitForSeconds(0.1f*n);
    }
    // Each letter pops to scale 2 for 0.1 s, then flies for 0.3 s while scaling to scal, and is
    // then zeroed and pooled.
    t.transform.DOScale(2, 0.1f).SetEase(Ease.OutQuad);
    yield return new WaitForSeconds(0.1f);
    t.transform.DOMove(position, 0.3f);
    t.transform.DOScale(scal, 0.3f);
    yield return new WaitForSeconds(0.3f);
    t.transform.localScale = Vector3.zero;
    _backUpTexts.Add(t);
  }

  /// <summary>
  /// lp holds the row origin, and Vector3.one marks it as not yet captured.
  /// </summary>
  private Vector3 lp = Vector3.one;
  void Textbuild(){
    char[] value = str.ToCharArray();
    int valueLenth = value.Length;
    // ax is the first letter's offset from the row center, so for 5 letters it is -2*53 = -106.
    float ax = -(valueLenth - 1) / 2f * singleTextWidth;
    int y = 0;
    Vector3 pos;
    // The first call captures a pooled letter's local position as the origin and places letter 0
    // itself, and later calls reuse that origin.
    if (lp == Vector3.one)
    {
      Text letter = get();
      lp = letter.transform.localPosition;
      pos = lp;
      pos.x += ax;
      letter.transform.localPosition = pos;
      letter.text = value[0].ToString();
      y = 1;
      now.Add(letter);
    }
    else
    {
      pos = lp;
      pos.x += (ax )+ singleTextWidth;
    }
    for (int i = y; i < valueLenth; i++){
        Text letter = get();
        pos.x += singleTextWidth;
        letter.transform.localPosition = pos;
        letter.text = value[i].ToString();
        now.Add(letter);
    }
    // The pill is hidden so the flying letters take the place of the displayed word.
    rect.gameObject.SetActive(false);
  }
}
