/*
 * Moves a UI image in an endless 20-second cycle. Each pass picks a random velocity and jumps to a
 * random anchored position, then uses DOTween to fade in and out, scale up and back, and drift by
 * the velocity times 20.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bjxing : MonoBehaviour
{
	public Vector2 speed;

	public RectTransform rt;

	public Image im;

	

	private void Start()
	{
		base.StartCoroutine(this.yidong());
	}

	private IEnumerator yidong()
	{
		for (; ; )
		{
			this.speed = new Vector2(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-20f, 20f));
			// Components are pushed away from zero to at least 2 and 5: x = 0.7 becomes 2 and y =
			// -3 becomes -5, so the drift is 40 to 200 units sideways and 100 to 400 vertically.
			if (Mathf.Abs(this.speed.x) < 2f)
			{
				if (this.speed.x < 0f)
				{
					this.speed.x = -2f;
				}
				else
				{
					this.speed.x = 2f;
				}
			}
			if (Mathf.Abs(this.speed.y) < 5f)
			{
				if (this.speed.y < 0f)
				{
					this.speed.y = -5f;
				}
				else
				{
					this.speed.y = 5f;
				}
			}
			this.rt.anchoredPosition = new Vector2(UnityEngine.Random.Range(-380f, 380f), UnityEngine.Random.Range(-600f, 600f));
			// Each yoyo tween runs 10 s out and 10 s back, matching the 20 s wait so a cycle ends
			// when its tweens finish.
			this.im.DOFade(1f, 10f).SetLoops(2, LoopType.Yoyo);
			base.transform.DOLocalMove(new Vector3(this.speed.x * 20f, this.speed.y * 20f, 0f), 20f, false).SetRelative(true);
			base.transform.DOScale(1.5f, 10f).SetLoops(2, LoopType.Yoyo);
			yield return new WaitForSeconds(20f);
		}
	}
}
