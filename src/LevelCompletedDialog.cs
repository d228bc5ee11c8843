/*
 * Plays the level-complete dialog. Show resets the visuals, rebinds the dictionary button and
 * starts ShowAnimation, which lays out the reward rows, starts the tree and coin reward effects,
 * plays the success effect and fades in the Next button. When TreeGrowth.Growchange returns true,
 * ShowAnimation also animates the tree sprite swap. The Next button stays non-interactable until
 * its fade finishes, and that same moment raises OnNextBtnShowEventHandler. Hide scales the
 * content away, returns the rows to hidden and raises OnDismissEventHandler.
 */
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TORVONO;
using Language;
using Model;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class LevelCompletedDialog : MonoBehaviour
{
	public Text CongratulationText;

	public RectTransform LevelCompletedRoot;

	public Text TreeNumRewardText;
	public Transform TreeRewardIcon;

	public RectTransform BonusWordRoot;
	public Text BonusWordText;
	public Text BonusWordNumtext;
	public Transform BonusWordCoinIcon;

	public RectTransform packCompletedRoot;
	public Text packCompletedNumText;
	public Transform PackCompletedIcon;

	public ParticleSystem SuccessPartciParticleSystem;

	public GameObject SecondSuccessPartciParticleSystem;

	public Image TreeImage;

	public TreeGrowProgress treeGrowProgress;

	public Text defeatedText;

	public TreeGrowth treeGrowth;

	public CanvasGroup NextBtn;

	public RectTransform ContentGroup;

	public EventHandler OnNextBtnShowEventHandler;

	public EventHandler OnDismissEventHandler;

	public Button DictionaryButton;

	public Action DictionaryBtnClickAction;

	private bool _showDictionaryBtn;

	public void Show(string congratulation, int treeNum, int bonusWordNum, int totalBonusCoins, int packCompletedCoins, bool showDictionaryBtn,int currentPack)
	{
		ShareClass.OnDialogShow();

		reset();

		_showDictionaryBtn = showDictionaryBtn;
		// Clearing first keeps repeated Show calls from stacking listeners; the lambda reads
		// DictionaryBtnClickAction at click time, so the action can be assigned after Show.
		DictionaryButton.onClick.RemoveAllListeners();
		DictionaryButton.onClick.AddListener(() => 
		{
			DictionaryBtnClickAction();
		});

		gameObject.SetActive(true);
		packCompletedRoot.gameObject.SetActive(packCompletedCoins > 0);
	
		StartCoroutine(ShowAnimation(congratulation, treeNum, bonusWordNum, totalBonusCoins, packCompletedCoins, currentPack));
	}

	private void reset()
	{
		TreeImage.transform.localScale = Vector3.one;
		TreeImage.color = Color.white;
		// The dictionary button stays hidden at zero scale until the Next button finishes fading
		// in.
		DictionaryButton.transform.localScale = Vector3.zero;
		SecondSuccessPartciParticleSystem.SetActive(false);
	}

	public void Hide()
	{
		ContentGroup.DOScale(0, 0.25f).OnComplete( ()=>{
			// NextBtn alpha and row visibility are reset here, so the next Show starts from a
			// hidden state.
			NextBtn.alpha = 0;
			LevelCompletedRoot.gameObject.SetActive(false);
			BonusWordRoot.gameObject.SetActive(false);
			ContentGroup.anchoredPosition = Vector2.zero;
			gameObject.SetActive(false);
			ContentGroup.transform.localScale = Vector3.one;
			if (OnDismissEventHandler != null)
				OnDismissEventHandler (this, null);
		});
	}

	private IEnumerator ShowAnimation(string congratulation, int treeNum, int bonusWordNum, int totalBonusCoins, int packCompletedCoins, int currentPack)
	{
		CongratulationText.text = congratulation;
		NextBtn.GetComponent<Button>().interactable = false;
		int coinCount = 0;
		// mtime is the start delay passed to the reward effects; a tree reward pushes it back by
		// 0.5 s plus 0.1 s per tree, so treeNum 3 moves the coin delay from 0.8 to 1.6.
		float mtime = 0.8f;
		// Visible rows stack downward 100 units apart starting at -160: with tree and bonus
		// rewards both present, the tree row sits at -160, bonus at -260 and pack at -360.
		int y = -160;
		TreeImage.sprite = TreeGrowth.single.Growsprite();
		if (treeNum > 0) {
			LevelCompletedRoot.gameObject.SetActive (true);
			TreeNumRewardText.text = ("+" + treeNum.ToString());
			LevelCompletedRoot.anchoredPosition = new Vector2 (0, y);
			y -= 100;
			treeGrowProgress.add (treeNum);
			TreeGrowth.single.addsuye (treeNum, TreeRewardIcon,mtime);
			mtime += 0.5f + treeNum * 0.1f;
		}
		if (bonusWordNum > 0) {
			BonusWordRoot.gameObject.SetActive (true);
			BonusWordRoot.anchoredPosition = new Vector2 (0, y);
			y -= 100;
			BonusWordText.text = string.Format ("{0} {1}", bonusWordNum, LanguageService.Instance.GetStringByKey ("BonusWords", string.Empty));
			BonusWordNumtext.text = string.Format("+{0}", totalBonusCoins);
			CoinRecorder.single.addcoin (totalBonusCoins,BonusWordCoinIcon,mtime,true);
			coinCount = totalBonusCoins;
			// The coin count used for timing is capped at 10, and a completed pack sets it to 10
			// outright.
			if (coinCount > 10) {
				coinCount = 10;
			}
		}
		if (packCompletedCoins > 0) {
			// For US players the progress bar is replaced by the percentile text from
			// GetDefeatedText.
			if (GameDataManager.getInstance ().languageType == LanguageType.US) {
				treeGrowProgress.gameObject.SetActive (false);
				defeatedText.enabled = true;
				defeatedText.text = GetDefeatedText(currentPack);
			} else {
				treeGrowProgress.gameObject.SetActive (true);
				defeatedText.enabled = false;
			}
			packCompletedRoot.anchoredPosition = new Vector2 (0, y);
			packCompletedNumText.text = ("+" + packCompletedCoins);
			CoinRecorder.single.addcoin (packCompletedCoins,PackCompletedIcon, mtime,true);
			coinCount = 10;
		} else {
			treeGrowProgress.gameObject.SetActive (true);
			defeatedText.enabled = false;
		}
		ContentGroup.transform.localScale = Vector3.zero;
		ContentGroup.DOScale(1, 0.25f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.25f);
		// mtime is reused here as the wait before the Next button appears: 0.5 s plus 0.1 s per
		// counted coin, so at most 1.5 s.
		mtime =0.5f + coinCount*0.1f;

		yield return new WaitForSeconds(0.3f);
		SoundManager.Instance.playsound(3);
		SuccessPartciParticleSystem.Play ();
		yield return new WaitForSeconds (mtime);
		bool growc = TreeGrowth.Growchange ();
		DOTween.To(()=> NextBtn.alpha, x => NextBtn.alpha = x, 1f, 0.2f).OnComplete(() => {
			NextBtn.GetComponent<Button>().interactable = true;
			DictionaryButton.transform.localScale = _showDictionaryBtn ? Vector3.one : Vector3.zero;
			if (OnNextBtnShowEventHandler!=null)
				OnNextBtnShowEventHandler(this,null);

			FacebookModel.Instance.SynchronizeData ();
		});
		// Fades the old tree out over 2 s, swaps in the sprite Growsprite now returns, fades it
		// back in and squashes it in Y before calling the progress bar's added.
		if (growc) {
			yield return new WaitForSeconds(1f);
			SecondSuccessPartciParticleSystem.SetActive (true);
			TreeImage.DOFade(0f,2f);
			yield return new WaitForSeconds(2f);
			TreeImage.sprite = TreeGrowth.single.Growsprite();
			TreeImage.DOFade(1, 0.3f);
			yield return new WaitForSeconds(0.3f);
			TreeImage.transform.DOScaleY(1.1f, 0.3f);
			yield return new WaitForSeconds(0.3f);
			TreeImage.transform.DOScaleY(0.9f, 0.3f);
			yield return new WaitForSeconds(0.3f);
			TreeImage.transform.DOScaleY(1f, 0.3f);
			yield return new WaitForSeconds(0.3f);
			SecondSuccessPartciParticleSystem.SetActive (false);
			treeGrowProgress.added ();
		}
	}

	private string GetDefeatedText(int pack)
	{
		// The percent is formatted with two decimals, so 12.5 becomes 12.50, and placed into the
		// localized message, which falls back to an English default.
		var percent = GameStrady.getInstance().GetDefeatedPeoplePercent(pack).ToString("0.00");
		var defeatedStr = LanguageService.Instance.GetStringByKey("chapter_defeated_msg", "You beat {0}% of the players!");
		return string.Format(defeatedStr, percent);
	}
}
