/*
 * Draws attention to the hint button: its image fades in and out forever, and the button shakes
 * sideways after 12 idle seconds or when errorNum reaches 5. timeMove ticks once a second and
 * pauses while the shared dialog background is active. Any mouse release restarts the count. Both
 * counters are static, so all instances share them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class hintBtnshake : MonoBehaviour {

    public Image yim;
    public Vector3 v;
    static int timenum = 12;
    public static int errorNum;

    void Start()
    {
        timeMove();
        v = transform.localPosition;
        shan();
    }
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {

            timenum = 12;
        }
        if (errorNum == 5)
        {

            shake();
          
        }
    }
    void timeMove()
    {
        // Rescheduled before the early return, so ticking resumes once the dialog closes.
        Invoke("timeMove", 1f);
        if (ShareClass.dialogBackground.activeSelf)
        {
            return;
        }
        timenum--;
        if (timenum == 0)
        {
            shake();
        }
    }
    void shan()
    {
        var s = DOTween.Sequence();
        s.Append(yim.DOFade(1, 1.5f));
        s.Append(yim.DOFade(0, 1.5f));
        s.OnComplete(() =>
        {
            yim.color = new Color(1, 1, 1, 0);
        });
        s.SetLoops(-1);
    }
    void shake()
    {
        yim.color = Color.white;
        var s = DOTween.Sequence();
        s.Append(transform.DOLocalMoveX(v.x - 15, 0.15f));
        s.Append(transform.DOLocalMoveX(v.x + 15, 0.15f));
        s.SetLoops(2, LoopType.Yoyo).
            OnComplete(() =>
        {
            transform.localPosition = v;
        });
        clear();
    }
    public static void clear()
    {
        timenum = 12;
        errorNum = 0;
    }
}
