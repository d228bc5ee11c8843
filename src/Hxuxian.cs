using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
/// <summary>
/// Hxuxian.cs
/// 连线上移动的快块，循环移动，到末尾时把最后一个快块移回起点
/// </summary>
public class Hxuxian : MonoBehaviour
{
    /// <summary>
    /// 循环移动的快块
    /// </summary>
	public List<RectTransform> rtran;
    /// <summary>
    /// Contains my position
    /// 起始位置
    /// </summary>
    public RectTransform cancao, 
    /// <summary>
    /// My rec
    /// </summary>
        mRec;
    /// <summary>
    /// Xius the zhen.
    /// 把快块放置在点位上
    /// </summary>
    public void xiuzhen()
    {
        //前一个点位和后一个点位，orgin to a 和b
        Vector2 vec1 = cancao.anchoredPosition;
        Vector2 vec2 = mRec.anchoredPosition;
        Vector2 offset = vec1 - vec2;
        float angle = Mathf.Atan2(offset.y , offset.x) * 180 / Mathf.PI;
        float dis = Mathf.Sqrt(offset.y * offset.y + offset.x * offset.x);
        mRec.sizeDelta = new Vector2(dis, mRec.sizeDelta.y);
        transform.rotation = Quaternion.Euler(0,0,angle);
    }
    /// <summary>
    /// Sets the point.
    /// </summary>
    /// <param name="vec">Vec.</param>
    public void setPoint(Vector2 vec)
    {
		transform.GetComponent<RectTransform>().anchoredPosition = vec;
		gameObject.SetActive(true);
		StartCoroutine(move());
    }
    /// <summary>
    /// Move this instance.
    /// </summary>
    IEnumerator move()
    {
		// Only the first two blocks are reset and tweened, yet rtran[3] is rotated every 10 s, so
		// the list needs at least four entries.
		for (int j = 0; j < 2; j++)
		{
			rtran[j].transform.DOKill();
			rtran[j].anchoredPosition = new Vector2(-700 + j * 700, 0);//给每个块块中心点赋值
		}
		while (true) 
		{
			for (int i = 0; i < 2; i++)
			{
				rtran[i].transform.DOLocalMoveX (700 * i, 10f).SetEase(Ease.Linear);//给每个块块设定路径
			}
			yield return new WaitForSeconds (10f);
			RectTransform T = rtran[3];
			T.anchoredPosition = new Vector2 (-700, 0);//执行到末尾时，给第四个块块的中心点赋值到可见范围之外，然后重新开始
			rtran.RemoveAt (3);
			rtran.Insert (0,T);
		}
    }
}
