/*
 * Builds the level list for the pack in ShareClass.Pack. Start applies the Dynamic background,
 * creates one item per level and scrolls toward the latest level, while Update restores the coin
 * display and handles Escape.
 */
using DG.Tweening;
using TORVONO;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using wordScape.UI.dialog;
using valnoVex;
using Model;

public class LevelSelectController : MonoBehaviour
{
	public Text title;

	public Transform guan;

	public RectTransform cont;

	public RectTransform rects;

	public GameObject zhepanl;

	public GameObject speobj;

	public Canvas bgCanvas;

	private void Awake()
	{
		ShareClass.scen = "Guan";
		ShareClass.dialogBackground = this.zhepanl;
	}

	private void Start()
	{
		if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
		{
			DynamicBgManager.ApplyBg(SingletonMono<LevelManager>.Instance.GetPackByLevel(GameDataManager.getInstance().GetLatestLevel()), this.bgCanvas.transform, false);
		}
		// Hidden during setup; Update shows it again whenever speobj is inactive.
		CoinRecorder.single.gameObject.SetActive(false);
		int pack = ShareClass.Pack;
		this.title.text = SingletonMono<LevelManager>.Instance.GetPackLevel(pack).name;
		int firstLevel;
		int packLevelCount = SingletonMono<LevelManager>.Instance.GetPackLevelCount(pack, out firstLevel);
		UnityEngine.Debug.Log("LevelSelectController" + firstLevel);
		for (int i = 0; i < packLevelCount; i++)
		{
			Transform levelItem = UnityEngine.Object.Instantiate<Transform>(this.guan);
			levelItem.SetParent(this.cont);
			levelItem.localScale = Vector3.one;
			levelItem.GetComponent<Guanlevel>().set(firstLevel + i, i + 1);
		}
		// Each item counts as 230 units, and a list shorter than the viewport is not scrolled.
		// With 20 levels in an 1800-unit view, maxScroll is 2800; a latest level 13 past the first
		// gives 2990, which is clamped to 2800.
		float maxScroll = 230 * packLevelCount - this.rects.rect.height;
		if (maxScroll < 0f)
		{
			return;
		}
		int passedCount = GameDataManager.getInstance().GetLatestLevel() - firstLevel;
		if (passedCount > packLevelCount)
		{
			passedCount = packLevelCount;
		}
		float scrollY = 230 * passedCount;
		if (scrollY > maxScroll)
		{
			scrollY = maxScroll;
		}
		this.cont.anchoredPosition = new Vector2(0f, scrollY);
	}

	private void Update()
	{
		if (!this.speobj.activeSelf && !CoinRecorder.single.gameObject.activeSelf)
		{
			CoinRecorder.single.gameObject.SetActive(true);
		}
		// Escape is ignored while an ad loads. Otherwise it closes the billing dialog or a
		// DialogManager dialog before leaving for the pack scene.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (WaitForAds.Instance.IsLoadingProgressShow)
			{
				return;
			}
			if (BillingDialog.single.IsShowing())
			{
				BillingDialog.single.back();
				return;
			}
			if (DialogManager.Instance.HandlerBackBtnClick())
			{
				return;
			}
			ThemeManager.LoadPackScene();
		}
	}

	private void OnDestroy()
	{
		DialogManager.Instance.ClearAll();
	}

	public void back()
	{
		SoundManager.Instance.playsound(0);
		ThemeManager.LoadPackScene();
	}
}
