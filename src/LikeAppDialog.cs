/*
 * Decides when to ask for a rating and shows a yes/no prompt that leads to the rate dialog.
 * CheckRateAppState picks a mode for the current level and keeps it in _rateMode, which OnYesClick
 * later passes to RateDialog.Show.
 */
using DG.Tweening;
using Model;
using UnityEngine;

public class LikeAppDialog : MonoBehaviour {

	public rate RateDialog;

	public static LikeAppDialog Instance;

	[HideInInspector]
	public bool IsShowing = false;

	RateMode _rateMode;
	void Awake()
	{
		Instance = this;
	}
	public void CheckRateAppState()
	{
		if (GameDataManager.getInstance().IsRate())
			return;

		var levelLastPrompted = GameDataManager.getInstance().GetRateLevel();
		// Prompts at most once per level, because the level is recorded only after a mode other
		// than NONE is chosen.
		if (ShareClass.level > levelLastPrompted)
		{
			_rateMode = GameStrady.getInstance().GetReviewType(ShareClass.level);
			if (_rateMode == RateMode.NONE)
				return;

			GameDataManager.getInstance().SetRateLevel(ShareClass.level);
			switch (_rateMode)
			{
				case RateMode.COMMON:
					_rateMode = RateMode.COMMON;
					break;
				case RateMode.BONUS:
					_rateMode = RateMode.BONUS;
					break;
				// This mode skips the yes/no prompt and opens the rate dialog directly.
				case RateMode.COMMON_NO_FIVE_STAR:
					RateDialog.Show(_rateMode);
					return;
			}

			Show();
		}
	}

	public void Show()
	{
		// Repeated Show calls while the dialog is open do nothing.
		if (IsShowing)
			return;
		
		IsShowing = true;
		
		ShareClass.OnDialogShow();

		gameObject.SetActive(true);
		transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
	}

	public void Close()
	{
		IsShowing = false;
		
		ShareClass.OnDialogDimiss();
		
		SoundManager.Instance.playsound(0);
		transform.DOScale(0, 0.25f).OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}

	public void OnYesClick()
	{
		Close();

		RateDialog.Show(_rateMode);
	}

	public void OnNoClick()
	{
		Close();
	}
}
