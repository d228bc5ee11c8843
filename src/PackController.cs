/*
 * Lists every pack item and scrolls to the one holding the pack of the latest level. Awake stores
 * that pack in ShareClass.Pack, creates a pangePanl per item and computes the scroll offset, which
 * Start then applies. Update restores the coin display and sends Escape to any open dialog before
 * returning to the start scene.
 */
using DG.Tweening;
using TORVONO;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using wordScape.UI.dialog;
using valnoVex;
using Model;

public class PackController : MonoBehaviour
{
	public GameObject zhepanl;

	public Canvas bgCanvas;

	public RectTransform rectS;

	public RectTransform cont;

	public GameObject speobj;

	public GameObject PackItemPrefab;

	/// <summary>
	/// Computed in Awake and applied in Start; it stays 0 only when there are no pack items.
	/// </summary>
	private float anchoredPosition;

	private void Awake()
	{
		ShareClass.Pack = SingletonMono<LevelManager>.Instance.GetPackByLevel(GameDataManager.getInstance().GetLatestLevel());
		ShareClass.dialogBackground = this.zhepanl;
		ShareClass.scen = "Page";
		CoinRecorder.single.gameObject.SetActive(false);
		List<PackItem> packItems = SingletonMono<LevelManager>.Instance.GetPackItems();
		int lastPackIndex = -1;
		bool found = false;
		for (int i = 0; i < packItems.Count; i++)
		{
			// lastPackIndex sums each item's PackLevels count, so it ends at that item's last
			// zero-based pack index, and the first item that reaches ShareClass.Pack is chosen.
			// Items of 3 and 4 packs end at 2 and 6, so Pack 4 picks item 1.
			bool afterStart = ShareClass.Pack > lastPackIndex;
			lastPackIndex += packItems[i].PackLevels.Count;
			pangePanl packPanel = UnityEngine.Object.Instantiate<GameObject>(this.PackItemPrefab, this.cont, false).GetComponent<pangePanl>();
			if (!found && afterStart)
			{
				afterStart = (lastPackIndex >= ShareClass.Pack);
				if (afterStart)
				{
					found = true;
					UnityEngine.Debug.Log("位置：" + i);
					this.SetAnchoredPosition(packPanel, i);
				}
			}
			// If Pack lies beyond every item, the last item sets the offset.
			if (!found && i == packItems.Count - 1)
			{
				this.SetAnchoredPosition(packPanel, i);
			}
			packPanel.Set(packItems[i]);
		}
	}

	private void SetAnchoredPosition(pangePanl packPanel, int i)
	{
		GridLayoutGroup grid = packPanel.PackLevelContainer.GetComponent<GridLayoutGroup>();
		// Adds the spacing before item i, the container offset of each item up to i, and one row
		// of cell height plus 20 for each pack before ShareClass.Pack.
		this.anchoredPosition = i * this.cont.GetComponent<VerticalLayoutGroup>().spacing + (i + 1) * Mathf.Abs(packPanel.PackLevelContainer.GetComponent<RectTransform>().anchoredPosition.y) + ShareClass.Pack * (grid.cellSize.y + 20f);
	}

	private void Start()
	{
		if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
		{
			DynamicBgManager.ApplyBg(SingletonMono<LevelManager>.Instance.GetPackByLevel(GameDataManager.getInstance().GetLatestLevel()), this.bgCanvas.transform, false);
		}
		this.cont.anchoredPosition = new Vector2(0f, this.anchoredPosition);
	}

	private void OnDestroy()
	{
		DialogManager.Instance.ClearAll();
	}

	private void Update()
	{
		if (!this.speobj.activeSelf && !CoinRecorder.single.gameObject.activeSelf)
		{
			CoinRecorder.single.gameObject.SetActive(true);
		}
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
			ThemeManager.LoadStartScene();
		}
	}

	public void back()
	{
		SoundManager.Instance.playsound(0);
		ThemeManager.LoadStartScene();
	}
}
