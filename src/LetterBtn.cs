/*
 * These are the letter keys of a swipe-to-spell wheel. Pressing a key sets the shared press flag,
 * and entering other keys while it is set appends them to the static keys list. Every change
 * refreshes gam.xText and line, which are static and must be assigned before input arrives. A key
 * also shows a remaining-count badge, can be moved along a curve through the wheel centre, and can
 * be disabled by pushing it back in z or by turning off its collider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using valnoVex;

public class LetterBtn : MonoBehaviour
{
    public Image yinimage;

    public Sprite[] sp;

    public Image keyimage;

    public Text text;
    public RectTransform Rect;
    /// <summary>
    /// False until the first placement; after that, setting rectposition animates the key instead
    /// of jumping.
    /// </summary>
    public bool hasvalue = false;

    /// <summary>
    /// Holds the selection in order for all keys; clear resets every entry's look and empties the
    /// list.
    /// </summary>
    public static List<LetterBtn> keys = new List<LetterBtn>();

    public static bool press = false;

    public static GameController gam;

    public static lines line;

    public Text LeftCounText;

    private BoxCollider2D _collider2D;

    private GraphicRaycaster _graphicRaycaster;

    private EventSystem _eventSystem;

    public Sprite[] LeftCountSprites;

    public Image LeftCountImage;

    public Color commonTextColor = Color.white;

    public Color activeTextColor = Color.white;
    public Color commonLeftCountTextColor = Color.white;
    public Color activeLeftCountTextColor = Color.white;

    private void Awake()
    {
        _collider2D = GetComponent<BoxCollider2D>();
        _graphicRaycaster = GameObject.Find("Canvas").GetComponent<GraphicRaycaster>();
        _eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();

        text.color = commonTextColor;
        LeftCounText.color = commonLeftCountTextColor;
    }

    public void ChangeCommonTextColor(Color color)
    {
        commonTextColor = color;
        text.color = commonTextColor;
    }

    public string tvalue
    {
        get { return text.text; }
        set { text.text = value; }
    }

    /// <summary>
    /// A count of zero hides the badge and blanks its text, and a positive count shows it. The
    /// early return skips this work when the badge is already hidden.
    /// </summary>
    public void SetLeftCount(int leftCount)
    {
        var zero = leftCount == 0;
        if (zero && !LeftCountImage.gameObject.activeSelf)
        {
            return;
        }

        if (zero && LeftCountImage.gameObject.activeSelf)
        {
            LeftCountImage.gameObject.SetActive(false);
        }
        else if (!zero && !LeftCountImage.gameObject.activeSelf)
        {
            LeftCountImage.gameObject.SetActive(true);
        }
        LeftCounText.text = !zero ? leftCount.ToString(): string.Empty;
    }

    public void SetBtnState(bool enable)
    {
        var pos = Rect.localPosition;
        // A disabled key sits at local z 10 and an enabled one at 0; the collider is switched
        // separately by SetColliderState.
        pos.z = !enable ? 10 : 0;
        Rect.localPosition = pos;
    }

    public Vector2 rectposition
    {
        set
        {
            if (hasvalue)
                StartCoroutine(startActor(value));
            else
            {
                hasvalue = true;
                Rect.anchoredPosition = value;
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The first phase curves the key from its spot to the parent centre while it spins a full turn
    /// and shrinks to 0.75. After 0.1 s, the second phase curves it from the centre to the new
    /// position while it spins back and returns to scale 1.
    /// </summary>
    private IEnumerator startActor(Vector2 position)
    {
        transform.DOLocalRotate(new Vector3(0, 0, -360), 0.3f, RotateMode.FastBeyond360);
        transform.DOScale(new Vector3(0.75f, 0.75f, 1), 0.3f);
        Vector2 p = Rect.anchoredPosition;
        float r = 1;
        // This is the control point of a quadratic Bezier, made of the start rotated by -90° plus
        // half the start. For example, p=(100,0) gives p1=(50,-100).
        Vector2 p1 = new Vector2(p.y / r + p.x / 2, -p.x / r + p.y / 2);
        float t = 0;
        float time = 0;
        while (true)
        {
            t += Time.deltaTime;
            // t is clamped to exactly 0.3, so the equality check after the yield can end the loop
            // and snap the key to the end point.
            if (t > 0.3f)
                t = 0.3f;
            time = t / 0.3f;
            Vector2 pos1 = Vector2.Lerp(p, p1, time);
            Vector2 pos2 = Vector2.Lerp(p1, Vector2.zero, time);
            Vector2 pos3 = Vector2.Lerp(pos1, pos2, time);
            Rect.anchoredPosition = pos3;
            yield return null;
            if (t == 0.3f)
            {
                Rect.anchoredPosition = Vector2.zero;
                break;
            }
        }
        yield return new WaitForSeconds(0.1f);
        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f, RotateMode.FastBeyond360);
        transform.DOScale(Vector3.one, 0.3f);
        p = position;
        p1 = new Vector2(p.y / r + p.x / 2, -p.x / r + p.y / 2);
        t = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t > 0.3f)
                t = 0.3f;
            time = t / 0.3f;
            Vector2 pos1 = Vector2.Lerp(Vector2.zero, p1, time);
            Vector2 pos2 = Vector2.Lerp(p1, p, time);
            Vector2 pos3 = Vector2.Lerp(pos1, pos2, time);
            // This phase writes localPosition, but the final snap sets anchoredPosition to the
            // target.
            transform.localPosition = pos3;
            yield return null;
            if (t == 0.3f)
            {
                Rect.anchoredPosition = position;
                break;
            }
        }
    }

    private void OnMouseDown()
    {
        press = true;
        UpdateLetterState();
    }

    private void OnMouseEnter()
    {
        if (press)
        {
            UpdateLetterState();
        }
    }
    private void UpdateLetterState()
    {

        // Input is ignored unless the GUI raycast check passes, and while the dialog background or
        // ShareClass.Epanlf is active.
        if (!CommonUtil.CheckGuiRaycastObjects(_eventSystem, _graphicRaycaster, 2))
        {
            return;
        }

        if (ShareClass.dialogBackground.activeSelf || ShareClass.Epanlf)
        {
            return;
        }

        SoundManager.Instance.playsound(1);

        var n = keys.Count;
        // Entering the second-to-last key undoes the last one: with A,B,C selected, entering B
        // removes C. Any other key that is already selected is ignored, so a key is never used
        // twice.
        if (n > 1 && keys[n - 2] == this)
        {
            keys[n - 1].transform.localScale = Vector3.one;
            keys[n - 1].ChangeState(0);
            keys.RemoveAt(n - 1);
        }
        else
        {
            if (keys.Contains(this))
            {
                return;
            }


            if (n == 0)
            {
                tishi.single.oncomplete();
            }

            keys.Add(this);
            ChangeState(1);
        }
        gam.xText.UpdateText();
        line.change();
    }

    internal void SetColliderState(bool enable)
    {
        _collider2D.enabled = enable;
    }

    private void ChangeState(int type)
    {
        keyimage.sprite = sp[type];
        if (type == 0)
        {
            text.color = commonTextColor;
            LeftCounText.color = commonLeftCountTextColor;
            LeftCountImage.sprite = LeftCountSprites[0];
        }
        else
        {
            text.color = activeTextColor;
            LeftCounText.color = activeLeftCountTextColor;
            LeftCountImage.sprite = LeftCountSprites[1];
            if (yinimage != null)
            {
                // Started by name; the glow fades in over 0.4 s and then out.
                StartCoroutine("yinactor");
            }
        }
    }

    private IEnumerator yinactor()
    {
        yinimage.gameObject.SetActive(true);
        yinimage.color = new Color(1, 1, 1, 0);
        yinimage.DOFade(1, 0.4f);
        yield return new WaitForSeconds(0.4f);
        yinimage.DOFade(0, 0.4f);
    }

    /// <summary>
    /// Resets selected keys to the idle sprite and colours and clears line if it is set; press is
    /// left unchanged.
    /// </summary>
    public static void clear()
    {
        int j = keys.Count;

        for (int i = 0; i < j; i++)
        {
            keys[i].ChangeState(0);
        }

        keys.Clear();

        if (line != null)
        {
            line.clear();
        }
    }

    /// <summary>
    /// Placement goes through rectposition, so a key that is already placed animates to its new
    /// spot. The badge is always hidden.
    /// </summary>
    public void UpdateData(Vector3 position, string letter)
    {
        rectposition = position;
        tvalue = letter;
        if (LeftCountImage.gameObject.activeSelf)
        {
            LeftCountImage.gameObject.SetActive(false);
        }
    }
}
