using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Xline.cs
/// </summary>

public class Xline : MonoBehaviour {

    /// <summary>
    /// 最多同时有4个线段出现。当有第五个线段出现时，他会回到第一个不可见的线段，重新开始
    /// </summary>
    public List<RectTransform> rtran;
    /// <summary>
    /// Cs
    /// </summary>
    public RectTransform cancao;
    /// <summary>
    /// The rec.
    /// </summary>
    RectTransform mRec;

    /// <summary>
    /// The position.
    /// </summary>
    Vector3 position;

    /// <summary>
    /// The is mouse down.
    /// </summary>
    bool isMouseDown;
    /// <summary>
    /// The do move.
    /// 
    /// </summary>
    public bool doMove = true;

    bool _isShow;

    void Start()
    {
        mRec = transform.GetComponent<RectTransform>();
        if (doMove)
        {
            //调用方法move()是线条的具体移动过程
            move();
        }
    }

    /// <summary>
    /// Only a single touch is handled; with two or more touches the line neither follows the finger
    /// nor hides.
    /// </summary>
    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                updatePosition();
            }
            // A cancelled touch hides the line and stops the stretching until setPoint shows it
            // again.
            if (Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                gameObject.SetActive(false);
                _isShow = false;
            }
            if (_isShow)
            {
                xiuzhen();
            }
        }
    }

    /// <summary>
    /// Updates the position.
    /// </summary>
    void updatePosition()
    {
        // Screen point is projected at depth 100 so cancao follows the finger in world space.
        position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        cancao.position = position;
    }
    /// <summary>
    /// Xius the zhen.
    /// </summary>
    void xiuzhen()
    {
        Vector2 vec1 = cancao.anchoredPosition;
        Vector2 vec2 = mRec.anchoredPosition;
        Vector2 offset = vec1 - vec2;
        float angle = Mathf.Atan2(offset.y, offset.x) * 180 / Mathf.PI;
        float dis = Mathf.Sqrt(offset.y * offset.y + offset.x * offset.x);
        mRec.sizeDelta = new Vector2(dis, mRec.sizeDelta.y);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
    /// <summary>
    /// Sets the point.
    /// </summary>
    /// <param name="vec">Vec.</param>
    public void setPoint(Vector2 vec)
    {
        transform.GetComponent<RectTransform>().anchoredPosition = vec;
        gameObject.SetActive(true);
        _isShow = true;
    }

    /// <summary>
    /// Move this instance.
    /// 此方法调用到 Start（）
    /// </summary>
    void move()
    {
        for (int j = 0; j < 4; j++)//4 个块块
        {
            rtran[j].anchoredPosition = new Vector2(-700 + j * 700, 0);//给每个块块中心点赋值
        }
        Sequence se = DOTween.Sequence();
        for (int i = 0; i < 4; i++)
        {
            se.Insert(0, rtran[i].transform.DOLocalMoveX(700 * i, 10f).SetEase(Ease.Linear));//给每个块块设定路径
        }
        //这段关键，循环播放，用来循环播放路径
        se.AppendCallback(delegate
        {
            RectTransform T = rtran[3];
            T.anchoredPosition = new Vector2(-700, 0);//执行到末尾时，给第四个块块的中心点赋值到可见范围之外，然后重新开始
            rtran.RemoveAt(3);
            rtran.Insert(0, T);
        });

        se.SetLoops(-1);

    }


}
