/*
 * Drives a shop dialog reached through the static single field. Awake records its sibling index
 * and hides it. Show or shangcbtn fill the sale texts and scale the RectTransform sc up, and
 * OnEnable lays out the special section with a per-second countdown. Buying goes through
 * UnityInAppsIntegration and closes with a scale-down tween that hides the dialog and restores its
 * sibling index. The static timeSecond works on its own, turning the stored shop-show and sale
 * dates into the seconds left of a sale window.
 */
using DG.Tweening;
using TORVONO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;
using Model;

public class BillingDialog : MonoBehaviour
{
	public RectTransform sc;

	public GameObject special;

	public Text timeText;

	public Image zuo;

	public Image you;

	public Sprite[] deng;

	public static BillingDialog single;

	public GameObject[] AdIconObjects;

	public Text SaleOnCoin;

	public Text OriginCoin;

	public Text SaleOnPrice;

	private int _originalSiblingIndex;

	/// <summary>
	/// Kept so that re-enabling, including through OnApplicationFocus, stops the running countdown
	/// before starting another one.
	/// </summary>
	private Coroutine specialCountingCoroutine;

	private void Awake()
	{
		BillingDialog.single = this;
		this._originalSiblingIndex = base.transform.GetSiblingIndex();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns the seconds left of a window that is GetSaleOnTime hours long; for a 2-hour window
	/// with the shop shown 1800 seconds ago, it returns 7200 - 1800 = 5400. After the window ends,
	/// it returns the full length when the stored sale date has passed, or when that date is a day
	/// or more away on a non-default day type, and 0 otherwise.
	/// </summary>
	public static int timeSecond()
	{
		int seconds;
		int saleOnTime = GameStrady.getInstance().GetSaleOnTime();
		int saleSeconds = 3600 * saleOnTime;
		DaySaleType daySaleType = GameStrady.getInstance().GetDaySaleType(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
		string shopShowTime = GameDataManager.getInstance().GetShopShowTime();
		if (!string.IsNullOrEmpty(shopShowTime))
		{
			DateTime dateTime = Convert.ToDateTime(shopShowTime);
			TimeSpan timeSpan = DateTime.Now - dateTime;
			if (timeSpan.TotalSeconds > saleSeconds)
			{
				DateTime saleDateTime = Convert.ToDateTime(GameDataManager.getInstance().GetSaleDate());
				TimeSpan untilSale = saleDateTime - DateTime.Now;
				UnityEngine.Debug.Log(saleDateTime);
				if (untilSale.TotalDays >= 1.0 && daySaleType != GameStrady.getInstance().DefaultDaySaleType)
				{
					seconds = saleSeconds;
				}
				else if (untilSale.TotalSeconds < 0.0)
				{
					seconds = saleSeconds;
				}
				else
				{
					seconds = 0;
				}
			}
			else if (timeSpan.TotalSeconds < 0.0)
			{
				seconds = saleSeconds;
			}
			else
			{
				seconds = saleSeconds - (int)timeSpan.TotalSeconds;
			}
		}
		else
		{
			seconds = saleSeconds;
		}
		// A full-length result starts a new window: the sale item index resets, the next sale date
		// is set ahead by a random interval from the day type's limits plus the window length, and
		// the show time becomes now.
		if (seconds == saleSeconds)
		{
			GameDataManager.getInstance().SaleItemIndex = 0;
			int intervalHours = UnityEngine.Random.Range(daySaleType.SaleIntervalLowerLimit, daySaleType.SaleIntervalUpperLimit);
			string saleDate = DateTime.Now.AddHours(intervalHours + saleOnTime).ToString();
			GameDataManager.getInstance().SetSaleDatee(saleDate);
			UnityEngine.Debug.Log(saleDate);
			GameDataManager.getInstance().SetShopShowTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		}
		return seconds;
	}

	private void OnEnable()
	{
		foreach (GameObject adIconObject in this.AdIconObjects)
		{
			adIconObject.SetActive(!GameDataManager.getInstance().RemoveAd);
		}
		int spriteIndex = 0;
		// With special time left, the panel is 310 units taller in either theme and the second
		// sprite of deng is used, so deng needs at least two entries.
		int leftTime = Special.GetLeftTime();
		if (leftTime > 0)
		{
			if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
			{
				this.sc.sizeDelta = new Vector2(960f, 1510f);
			}
			else
			{
				this.sc.sizeDelta = new Vector2(960f, 1680f);
			}
			this.special.SetActive(true);
			if (this.specialCountingCoroutine != null)
			{
				base.StopCoroutine(this.specialCountingCoroutine);
			}
			this.specialCountingCoroutine = base.StartCoroutine(this.timerun(leftTime));
			spriteIndex = 1;
		}
		else
		{
			this.special.SetActive(false);
			if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
			{
				this.sc.sizeDelta = new Vector2(960f, 1200f);
			}
			else
			{
				this.sc.sizeDelta = new Vector2(960f, 1370f);
			}
		}
		if (this.zuo != null)
		{
			this.zuo.sprite = this.deng[spriteIndex];
		}
		if (this.you != null)
		{
			this.you.sprite = this.deng[spriteIndex];
		}
	}

	public void OnSaleItemClick()
	{
		SaleDialog.SaleOnItem currentSaleOnItem = SaleDialog.GetCurrentSaleOnItem();
		SaleDialog.speflag = false;
		UnityInAppsIntegration.THIS.BuyWordScapeProductID(currentSaleOnItem.BuyId);
		SoundManager.Instance.playsound(0);
		this.CloseDialog();
	}

	private void CloseDialog()
	{
		// Closing after a purchase reports ShareClass.OnDialogDimiss, which pairs with the
		// OnDialogShow call in shangcbtn, while back reports BillingModel.OnBillingClose instead.
		this.sc.DOScale(0f, 0.25f).OnComplete(delegate
		{
			base.gameObject.SetActive(false);
			this.ResetDialogSiblingIndex();
			ShareClass.OnDialogDimiss();
		});
	}

	public void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			this.OnEnable();
		}
	}

	/// <summary>
	/// Shows the time as hours:minutes:seconds, so 3725 appears as 1:02:05, then waits a second and
	/// counts down; at zero the special section is hidden.
	/// </summary>
	private IEnumerator timerun(int timeLeft)
	{
		while (timeLeft > 0)
		{
			int hours = timeLeft / 3600;
			int rest = timeLeft % 3600;
			int minutes = rest / 60;
			int seconds = rest % 60;
			this.timeText.text = string.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds);
			timeLeft--;
			yield return new WaitForSeconds(1f);
		}
		this.HideSpecial();
		yield break;
	}

	private void HideSpecial()
	{
		this.special.SetActive(false);
		this.sc.sizeDelta = new Vector2(960f, 1370f);
	}

	public void shangcbtn()
	{
		SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("wordscape_[Shangc]" + ShareClass.scen);
		SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("wordscape_[Shangc]Total");
		if (ShareClass.scen == "Game")
		{
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters("wordscape_[Level]sc", GameController.flurrDic);
		}
		SoundManager.Instance.playsound(0);
		GameDataManager.getInstance().PlusOpenShopCount();
		SaleDialog.SaleOnItem currentSaleOnItem = SaleDialog.GetCurrentSaleOnItem();
		this.SaleOnCoin.text = currentSaleOnItem.SaleOnCoin.ToString();
		this.OriginCoin.text = currentSaleOnItem.OriginCoin.ToString();
		this.SaleOnPrice.text = "$ " + currentSaleOnItem.Price;
		ShareClass.OnDialogShow();
		base.gameObject.SetActive(true);
		this.sc.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
	}

	public bool IsShowing()
	{
		return base.gameObject.activeSelf;
	}

	public void buyAction(int n)
	{
		SaleDialog.speflag = false;
		UnityInAppsIntegration.THIS.BuyWordScapeProductID((WordScapeProductType)n);
		SoundManager.Instance.playsound(0);
		this.CloseDialog();
	}

	/// <summary>
	/// With top set, the dialog is moved above its siblings; closing puts it back at the index
	/// saved in Awake.
	/// </summary>
	public void Show(bool top = false)
	{
		if (top)
		{
			base.gameObject.transform.SetAsLastSibling();
		}
		this.shangcbtn();
	}

	public void back()
	{
		SoundManager.Instance.playsound(0);
		this.sc.DOScale(0f, 0.3f).OnComplete(delegate
		{
			this.ResetDialogSiblingIndex();
			base.gameObject.SetActive(false);
			BillingModel.getInstance().OnBillingClose();
		});
	}

	private void ResetDialogSiblingIndex()
	{
		if (base.transform.GetSiblingIndex() != this._originalSiblingIndex)
		{
			base.transform.SetSiblingIndex(this._originalSiblingIndex);
		}
	}
}
