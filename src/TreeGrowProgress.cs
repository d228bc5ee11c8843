/*
 * Drives a UI bar showing progress through the current growth stage, with the numbers read from
 * TreeGrowth's static properties. add animates a gain one step at a time, rolling into the next
 * stage when the bar fills, and sets _adding so that Start skips its own refresh. added then
 * resets a full bar to zero of a new total. jindubtn pulses the bar and shows it, then fades and
 * hides it after a countdown. The static INSTANCE points to the live component between Awake and
 * OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using valnoVex;
using UnityEngine;
using UnityEngine.UI;
using Model;

public class TreeGrowProgress : MonoBehaviour
{
	private void Awake()
	{
		this.group = base.transform.GetComponent<CanvasGroup>();
		TreeGrowProgress.INSTANCE = this;
	}

	private void Start()
	{
		if (!this._adding)
		{
			this.UpdateGrowth();
		}
	}

	private void OnDestroy()
	{
		TreeGrowProgress.INSTANCE = null;
	}

	internal void UpdateGrowth()
	{
		this._currentStageTotal = TreeGrowth.lznum;
		this._currentStageProgress = TreeGrowth.lnum;
		this.sujdText.text = string.Format("{0}/{1}", this._currentStageProgress, this._currentStageTotal);
		// Casting to float avoids integer division: 3 of 8 gives 0.375 rather than 0.
		this.sujdimg.fillAmount = (float)this._currentStageProgress / this._currentStageTotal;
	}

	public void jindubtn()
	{
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this.su.DOScaleY(1.05f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(this.su.DOScaleY(0.95f, 0.1f).SetEase(Ease.Linear));
		sequence.Append(this.su.DOScaleY(1f, 0.1f).SetEase(Ease.Linear));
		// A running jinduator reads secondsLeft every second, so each tap extends the visible time
		// to two more seconds.
		this.secondsLeft = 2;
		// Starts a hide countdown only when the bar is hidden; otherwise the reset secondsLeft
		// reuses the running one.
		if (base.transform.localScale == Vector3.zero)
		{
			this.SetShowState(true);
			base.StartCoroutine(this.jinduator());
		}
	}

	private void SetShowState(bool show)
	{
		// Visibility is toggled through scale, and jindubtn tests that scale against zero.
		base.transform.localScale = ((!show) ? Vector3.zero : Vector3.one);
	}

	private IEnumerator jinduator()
	{
		while (this.secondsLeft > 0)
		{
			yield return new WaitForSeconds(1f);
			this.secondsLeft--;
		}
		// Fades alpha to 0 over 0.5 s, then puts it back to 1. The scale-zero hide at the same
		// moment keeps the bar invisible but opaque for its next showing.
		Tween T = DOTween.To(() => this.group.alpha, delegate(float x)
		{
			this.group.alpha = x;
		}, 0f, 0.5f);
		T.OnComplete(delegate()
		{
			this.group.alpha = 1f;
		});
		yield return new WaitForSeconds(0.5f);
		this.SetShowState(false);
		yield break;
	}

	public void add(int n)
	{
		this._adding = true;
		this.UpdateGrowth();
		this.SetShowState(true);
		this.group.alpha = 1f;
		base.StartCoroutine(this.addactor(n));
	}

	public void added()
	{
		// Only a full bar rolls over: progress drops to 0 and the total becomes the stage size
		// TreeGrowth now reports.
		if (this._currentStageProgress == this._currentStageTotal)
		{
			this._currentStageProgress = 0;
			this._currentStageTotal = TreeGrowth.lznum;
			this.sujdimg.fillAmount = 0f;
		}
		this.sujdText.text = string.Format("{0}/{1}", this._currentStageProgress, this._currentStageTotal);
	}

	private IEnumerator addactor(int n)
	{
		// If the bar is already full when counting starts, the overflow uses lznum. Otherwise it
		// uses nextlznum, the size of the stage after the current one.
		int nextTotal = TreeGrowth.nextlznum;
		if (this._currentStageProgress == this._currentStageTotal)
		{
			nextTotal = TreeGrowth.lznum;
		}
		yield return new WaitForSeconds(0.6f);
		// Counts up one step every 0.1 s. For example, 4/5 plus 3 shows 5/5, then 1/nextTotal, then
		// 2/nextTotal.
		while (n > 0)
		{
			this._currentStageProgress++;
			n--;
			// Each rollover uses the same nextTotal, so a gain that spans several stages keeps
			// that one total.
			if (this._currentStageProgress > this._currentStageTotal)
			{
				this._currentStageTotal = nextTotal;
				this._currentStageProgress = 1;
			}
			this.sujdimg.fillAmount = (float)this._currentStageProgress / this._currentStageTotal;
			this.sujdText.text = string.Format("{0}/{1}", this._currentStageProgress, this._currentStageTotal);
			yield return new WaitForSeconds(0.1f);
		}
		// Cleared only after the last step, so a Start that runs during the count-up does not
		// overwrite the animated values.
		this._adding = false;
		yield break;
	}

	public Transform su;

	public Image sujdimg;

	public Text sujdText;

	/// <summary>
	/// jindubtn always sets this to 2 before starting a countdown, so the initial 5 is never
	/// counted down.
	/// </summary>
	private int secondsLeft = 5;

	private CanvasGroup group;

	private int _currentStageTotal;

	private int _currentStageProgress;

	private bool _adding;

	public static TreeGrowProgress INSTANCE;
}
