using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;

public class sline : MonoBehaviour
{

    public Image yin;

    public RectTransform mRec;

    /// <summary>
    /// set start position's and end position's
    /// 只计算两个(与两组文字连线有关)，保存起始位置
    /// s 相当于上个点位置（参考点位置值，实际值）
    /// f 相当于连接的下个点位置（参考点位置值，实际值）
    /// </summary>
    public void setPosition(Vector2 s, Vector2 f)
    {
        Vector2 offset = f - s;
        mRec.anchoredPosition = s;
        float angle = Mathf.Atan2(offset.y, offset.x) * 180 / Mathf.PI;//注意：原点O
        float dis = Mathf.Sqrt(offset.y * offset.y + offset.x * offset.x);
        mRec.sizeDelta = new Vector2(dis, mRec.sizeDelta.y);
        transform.rotation = Quaternion.Euler(0, 0, angle);
        gameObject.SetActive(true);
        if (yin != null)
        {
            StopAllCoroutines();
            StartCoroutine(yinactor());
        }
    }

    /// <summary>
    /// setPosition stops the earlier run and DOKill any running fade, so the 0.4 s fade in and
    /// 0.4 s fade out restart cleanly when the line is moved again.
    /// </summary>
    IEnumerator yinactor()
    {
        yin.DOKill();
        yin.color = new Color(1, 1, 1, 0);
        yin.DOFade(1, 0.4f);
        yield return new WaitForSeconds(0.4f);
        yin.DOFade(0, 0.4f);
    }
}
