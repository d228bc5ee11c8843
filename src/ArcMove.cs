using UnityEngine;
using DG.Tweening;
/// <summary>
/// Used for analyzing and rendering property transition.
/// 该脚本是用来分析当搜到值之后UI集合交给指定位置的轨迹
/// </summary>
public class ArcMove : MonoBehaviour
{
    /// <summary>
    /// Star point and end point
    /// </summary>
    public Vector3 start, end;
    /// <summary>
    /// The size.
    /// </summary>
    public float size;
    /// <summary>
    /// The scal.
    /// </summary>
    float scal;

    /// <summary>
    /// The isbig.
    /// </summary>
    public bool isbig;

    /// <summary>
    /// The time.
    /// </summary>
    float time;
    /// <summary>
    /// Position values and position
    /// </summary>
    Vector3 p = new Vector3(), pos1, pos2, position;


    // Use this for initialization
    void Start()
    {
        float sizeDelta = transform.GetComponent<RectTransform>().sizeDelta.y;
        start = transform.position;
        // scal is the ratio of the target size to the current height; the scale up to it is
        // snapped back to 1 when it finishes.
        scal = size / sizeDelta;

        // The control point lies below or above start at end's height, so the quadratic curve
        // bends toward end's level first.
        p=start;
        p.y = end.y;

        if (isbig)
        {
            transform.DOScale(scal,0.5f).OnComplete(delegate()
            {
                transform.localScale = Vector2.one;
            });
        }

    }

    /// <summary>
    /// Disabling destroys the object, so it can never be reused.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        // Progress at twice real time reaches 1 after 0.5 s; it is clamped at 1 so the exact
        // equality check that destroys the object is reached.
        time += Time.deltaTime * 2f;
        if (time > 1)
            time = 1;
        Vector3 a = Vector3.Lerp(start,p,time);
        Vector3 b = Vector3.Lerp(p, end, time);
        Vector3 c = Vector3.Lerp(a, b, time);
        transform.position = c;
        if (time == 1)
            Destroy(gameObject);

    }
}
