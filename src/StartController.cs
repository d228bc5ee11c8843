/*
 * Runs the start scene. Awake counts entries, sets up data on first launch, raises the launch
 * count and subscribes to language changes, which OnDestroy removes. Start waits for the update
 * check, then chains the startup popups: the daily reward wheel and its confirmation, then an
 * automatic sale dialog, then the theme prompt. Update sends Escape to the topmost open dialog and
 * falls back to the mode selection scene or the quit panel.
 */
using DG.Tweening;
using TORVONO;
using Model;
using Model.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using wordScape.UI;
using wordScape.UI.dialog;
using valnoVex;

public class StartController : MonoBehaviour
{
	/// <summary>
	/// Static, so it counts entries across the app run; PageHome is logged only on the first entry.
	/// </summary>
	private static int startCount;

	public GameObject zhepanl;

	public quitPanl Quit;

	public Daily day;

	public PauseAnds settingDialog;

	public TreeGrowProgress TreeGrowProgress;

	public CoinRecorder coinRecorder;

	public SaleDialog saleDialogPrefab;

	public Canvas rootCanvas;

	private bool firstIn;

	/// <summary>
	/// Static, so the automatic sale dialog is tried only on the first sale check of an app run.
	/// </summary>
	private static bool firstInSceneInAppRunning = true;

	private void Awake()
	{
		StartController.startCount++;
		if (StartController.startCount == 1)
		{
			CommonUtil.FlurryAndLog(true, "PageHome");
		}
		ShareClass.dialogBackground = this.zhepanl;
		ShareClass.scen = "Start";
		SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("wordscape_Lanuch");
		// A first launch stores the version, date and starting coins, then refreshes coinRecorder
		// so the balance shows at once.
		if (GameDataManager.getInstance().IsFirstIn())
		{
			this.firstIn = true;
			GameDataManager.getInstance().SetVersion(Application.version);
			GameDataManager.getInstance().setNewBonusCoinStragdy();
			GameDataManager.getInstance().SetFirstIn(DateTime.Now.ToString("yyyy-MM-dd"));
			GameDataManager.getInstance().SetCoins(GameStrady.getInstance().GetInitCoin());
			this.coinRecorder.UpdateCoins();
		}
		GameDataManager.getInstance().SetLanuchCount(GameDataManager.getInstance().GetLanuchCount() + 1);
		ShareClass.level = -1;
		LanguageDialog.OnLanguageChangeHandler += this.HandlerLanguageChanged;
	}

	/// <summary>
	/// Applies the stored language, then reads the latest level and its pack into ShareClass again
	/// before refreshing the tree growth and LevelManager.
	/// </summary>
	private void HandlerLanguageChanged(object sender, EventArgs args)
	{
		Language.LanguageInfo languageInfo = Language.LanguageService.LanguageTypeToLanguageInfo(GameDataManager.getInstance().languageType);
		Language.LanguageService.Instance.Language = languageInfo;
		Language.LanguageService.Instance.UpdateText();
		LanguageImageManager.getInstance().UpdateImage();
		ShareClass.level = GameDataManager.getInstance().GetLatestLevel();
		ShareClass.Pack = SingletonMono<LevelManager>.Instance.GetPackByLevel(ShareClass.level);
		TreeGrowth.single.UpdateTreeGrowth();
		TreeImage.INSTANCE.UpdateImage();
		this.TreeGrowProgress.UpdateGrowth();
		SingletonMono<LevelManager>.Instance.LanguageChanged();
	}

	public void Back()
	{
		SoundManager.Instance.playsound(0);
		SceneManager.LoadScene("SlectGame");
	}

	private void OnDestroy()
	{
		if (DialogManager.Instance != null)
		{
			DialogManager.Instance.ClearAll();
		}
		// The event is static, so without this line a destroyed controller would stay subscribed.
		LanguageDialog.OnLanguageChangeHandler -= this.HandlerLanguageChanged;
	}

	private void Start()
	{
		if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
		{
			DynamicBgManager.ApplyBg(SingletonMono<LevelManager>.Instance.GetPackByLevel(GameDataManager.getInstance().GetLatestLevel()), this.rootCanvas.transform, false);
		}
		// The popups wait for the CheckUpdate callback; when no daily reward is due, the sale
		// check runs directly.
		UpdateModel.getInstance().CheckUpdate(delegate
		{
			if (!StartController.CheckShowDailyReward())
			{
				this.CheckShowSaleOnDialog();
				return;
			}
			List<RewardData> rewardData;
			RewardData dailyReward = GameStrady.getInstance().GetDailyReward(out rewardData);
			MultiplyWheel multiplyWheel = DialogManager.Instance.GetDialog<MultiplyWheel>();
			int rewardIndex = rewardData.IndexOf(dailyReward);
			// The wheel's cancel path goes straight to the theme prompt and skips the sale check.
			multiplyWheel.cancelAction = delegate
			{
				this.CheckOrShowThemeSelectDialog();
			};
			multiplyWheel.Show(0, rewardData, rewardIndex, delegate
			{
				multiplyWheel.Close();
				SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters("DailyBonus", CommonUtil.getDictionary("item", rewardIndex.ToString()));
				RewardConfirmDialog rewardConfirmDialog = DialogManager.Instance.GetDialog<RewardConfirmDialog>();
				rewardConfirmDialog.Show(dailyReward, delegate(Transform msgTransform)
				{
					if (dailyReward.rewardType == RewardData.RewardType.COIN && CoinRecorder.single != null)
					{
						CoinRecorder.single.addcoin(dailyReward.count, msgTransform, 0f, true);
					}
					else if (dailyReward.rewardType == RewardData.RewardType.HINT_SALE_TIME)
					{
						GameDataManager.getInstance().UpdateHintSaleEndTime(dailyReward.count);
					}
					rewardConfirmDialog.RealClose();
					if (dailyReward.rewardType == RewardData.RewardType.COIN)
					{
						// Coin rewards delay the sale check by 1.3 seconds. Invoke finds the
						// method by name, so renaming CheckShowSaleOnDialog breaks this call.
						base.Invoke("CheckShowSaleOnDialog", 1.3f);
					}
					else
					{
						this.CheckShowSaleOnDialog();
					}
				});
			}, null, 0);
		}, false);
	}

	/// <summary>
	/// Shows the theme prompt only to users who have not been notified and are not on the Dynamic
	/// theme, and returns whether it was shown.
	/// </summary>
	public bool CheckOrShowThemeSelectDialog()
	{
		if (GameDataManager.getInstance().AlreadyNotifyThemeForOldUser())
		{
			return false;
		}
		if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
		{
			return false;
		}
		ThemeSelectDialog.ShowInScene();
		return true;
	}

	/// <summary>
	/// Has side effects: when it returns true, it stores today as the reward date and sends the
	/// notification, so a second call on the same day returns false. An empty stored date counts as
	/// due.
	/// </summary>
	public static bool CheckShowDailyReward()
	{
		bool showReward = false;
		string rewardTime = GameDataManager.getInstance().GetDailyRewardTime();
		UnityEngine.Debug.Log("dailyRewardTime " + rewardTime);
		if (string.IsNullOrEmpty(rewardTime))
		{
			GameDataManager.getInstance().SetDailyRewardTime(DateTime.Now.ToString("yyyy-MM-dd"));
			showReward = true;
		}
		else
		{
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			// Dates are stored as yyyy-MM-dd, which reads the same in any culture, so only whole
			// days are compared; a clock set back gives zero or fewer days and no reward.
			DateTime lastTime = Convert.ToDateTime(rewardTime);
			DateTime todayTime = Convert.ToDateTime(today);
			int days = (todayTime - lastTime).Days;
			if (days > 0)
			{
				GameDataManager.getInstance().SetDailyRewardTime(today);
				showReward = true;
			}
		}
		if (showReward)
		{
			NotificationModel.Instance.NotifyDailyReward();
		}
		return showReward;
	}

	private void CheckShowSaleOnDialog()
	{
		// The sale dialog is skipped on first launch and after the first pass in an app run, going
		// straight to the theme prompt; otherwise it shows only while Special time remains.
		if (this.firstIn || !StartController.firstInSceneInAppRunning)
		{
			this.CheckOrShowThemeSelectDialog();
		}
		else
		{
			StartController.firstInSceneInAppRunning = false;
			if (Special.GetLeftTime() > 0)
			{
				SaleDialog saleDialog = UnityEngine.Object.Instantiate<SaleDialog>(this.saleDialogPrefab, this.rootCanvas.transform, false);
				saleDialog.closeAction = delegate
				{
					this.CheckOrShowThemeSelectDialog();
				};
				saleDialog.Show();
				SaleDialog.isAutoPopup = true;
			}
			else
			{
				this.CheckOrShowThemeSelectDialog();
			}
		}
	}

	private void Update()
	{
		// One layer closes per press: the theme prompt and sale dialog come first, even while an
		// ad loads, then billing, language, settings and DialogManager dialogs.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (ThemeSelectDialog.DismissInScene())
			{
				return;
			}
			if (SaleDialog.GetShowingDialog() != null)
			{
				SaleDialog.GetShowingDialog().Close();
				return;
			}
			if (WaitForAds.Instance.IsLoadingProgressShow)
			{
				return;
			}
			if (BillingDialog.single.IsShowing())
			{
				BillingDialog.single.back();
				return;
			}
			if (LanguageDialog.single.IsShowing)
			{
				LanguageDialog.single.Dismiss();
				return;
			}
			if (this.settingDialog.IsShowing)
			{
				this.settingDialog.guan();
				return;
			}
			if (DialogManager.Instance.HandlerBackBtnClick())
			{
				return;
			}
			if (GameDataManager.getInstance().IsShowTwoMode())
			{
				this.Back();
			}
			else
			{
				this.Quit.quitbtn();
			}
		}
	}

	public void play()
	{
		// Past maxLevel, the pack scene opens instead of the game scene, without the click sound.
		if (GameDataManager.getInstance().GetLatestLevel() > SingletonMono<LevelManager>.Instance.maxLevel)
		{
			ThemeManager.LoadPackScene();
		}
		else
		{
			SoundManager.Instance.playsound(0);
			ThemeManager.LoadGameScene();
		}
	}

	/// <summary>
	/// Shifts the latest level by skip, which may be negative, for the current language.
	/// </summary>
	public void OnLevelTestButtonClick(int skip)
	{
		int latestLevel = GameDataManager.getInstance().GetLatestLevel();
		GameDataManager.getInstance().SetLatestLevel(latestLevel + skip, GameDataManager.getInstance().languageType);
	}

	public void OnClearPrefTestButtonClick()
	{
		// Erases every PlayerPrefs key, then quits.
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}

	public void OnCoinTestButtonClick()
	{
		CoinRecorder.single.addcoin(100, true);
	}
}
