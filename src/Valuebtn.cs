/*
 * Shows a text value on an image whose sprite and text alpha depend on a type code, plus an
 * xingpanl panel scaled from the cell size. For non-empty text, setValue hides that panel and
 * clears the cached scale so the next setSize recomputes it. While the text stays empty after the
 * component is enabled, xingAtc pulses the alpha of xingying.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using valnoVex;
using UnityEngine;
using UnityEngine.UI;

public class Valuebtn : MonoBehaviour
{
	private void Awake()
	{
		this.rect = base.transform.GetComponent<RectTransform>();
		this.text = base.transform.Find("Text").GetComponent<Text>();
	}

	public void setSize(float size)
	{
		if (this.scal == Vector3.zero)
		{
			// Scale is relative to a 120-unit base, so size 60 gives 0.5. It is computed only
			// while scal is zero, so later sizes keep the first value.
			float x = size / 120f;
			this.scal = new Vector3(x, x, 1f);
		}
		this.rect.sizeDelta = new Vector2(size, size);
	}

	public void setPosition(Vector2 vec)
	{
		this.rect.anchoredPosition = vec;
	}

	public void setValue(string str, int type)
	{
		// Type 2 uses sp[1] with opaque text, type 1 uses sp[0] with half-transparent text, and
		// any other type uses sp[0] with invisible text.
		if (type == 2)
		{
			this.im.sprite = this.sp[1];
		}
		else
		{
			this.im.sprite = this.sp[0];
		}
		if (str != string.Empty)
		{
			this.xingpanl.SetActive(false);
			// Resets scal so that the next setSize recomputes it.
			this.scal = Vector3.zero;
		}
		this.text.text = str;
		if (type == 1)
		{
			this.text.color = new Color(1f, 1f, 1f, 0.5f);
		}
		else if (type == 2)
		{
			this.text.color = Color.white;
		}
		else
		{
			this.text.color = new Color(1f, 1f, 1f, 0f);
		}
		this.Vtype = type;
	}

	private IEnumerator zqueactor()
	{
		base.transform.DOScale(Vector2.zero, 0.3f);
		yield return new WaitForSeconds(0.3f);
		this.text.color = Color.white;
		base.transform.DOScale(Vector2.one, 0.3f);
		yield break;
	}

	public void setxing()
	{
		// Uses the scale cached by setSize; if no setSize has run since the last reset, this is
		// zero.
		this.xingpanl.transform.localScale = this.scal;
		this.xingpanl.SetActive(true);
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.xingAtc());
	}

	private IEnumerator xingAtc()
	{
		// The condition is checked once per 2-second cycle, so the pulse stops within 2 s of the
		// text being set.
		while (this.text.text == string.Empty)
		{
			this.xingying.DOFade(0f, 1f);
			yield return new WaitForSeconds(1f);
			this.xingying.DOFade(1f, 1f);
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	public void lizi()
	{
		this.liziobj.Play();
	}

	private RectTransform rect;

	private Text text;

	public Sprite[] sp;

	public Image im;

	public GameObject xingpanl;

	public Image xingying;

	public int Vtype;

	public ParticleSystem liziobj;

	private Vector3 scal = Vector3.zero;
}
