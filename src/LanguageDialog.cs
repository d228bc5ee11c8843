/*
 * Shows and hides a language picker in which clicking an item only marks it and stores the choice
 * in GameDataManager. Dismiss compares the stored language with _currenType and, if they differ,
 * logs a ChangeLanguage analytics event and raises the static OnLanguageChangeHandler once.
 */
using System;
using System.Collections.Generic;
using TORVONO;
using Model;
using UnityEngine;
using valnoVex;
using DG.Tweening;

public class LanguageDialog : MonoBehaviour
{
	public Transform US;
	public Transform FR;
	public Transform DE;
	public Transform IT;
	public Transform ES;

	public static event EventHandler OnLanguageChangeHandler;

	[HideInInspector]
	public bool IsShowing = false;

	private Dictionary<LanguageType, Transform> _items;

	private LanguageType _currenType;

	public static LanguageDialog single;

	private Tweener _tweener;

	public void Show()
	{
		IsShowing = true;

		// IsShowing is already true here, even when a running tween makes the call return early.
		if (_tweener != null && _tweener.IsPlaying())
			return;

		SoundManager.Instance.playsound(0);
		ShareClass.dialogBackground.SetActive(true);
		gameObject.SetActive(true);
		gameObject.transform.localScale = Vector3.zero;
		_tweener = transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
	}

	void Awake()
	{
		// Only US and DE are registered, so selection marks and click handlers exist for these two
		// items alone.
		_items = new Dictionary<LanguageType, Transform>(new MyEnumComparer())
		{
			{ LanguageType.US, US },
			{ LanguageType.DE, DE }
		};
		_currenType = GameDataManager.getInstance().languageType;
		UpdateSelectState(GameDataManager.getInstance().languageType);
		EventTriggerListener.Get(US.gameObject).onClick = (obj) =>
		{
			OnItemClick(LanguageType.US);
		};
		EventTriggerListener.Get(DE.gameObject).onClick = (obj) => 
		{
			OnItemClick(LanguageType.DE);
		};
		single = this;
		gameObject.transform.localScale = Vector3.zero;
	}

	private void UpdateSelectState(LanguageType type)
	{
		// Turns on the SelectState child of the item matching type and turns it off on every other
		// item; null entries are skipped.
		foreach (var mtype in _items.Keys) {
			if (_items [mtype] != null) {
				_items [mtype].Find ("SelectState").gameObject.SetActive (mtype == type);
			}
		}
	}

	public void Dismiss()
	{
		IsShowing = false;

		// _currenType holds the language from the last dismiss or from Awake, so switching back
		// and forth before closing raises no event.
		if (_currenType != GameDataManager.getInstance().languageType) {
			_currenType = GameDataManager.getInstance().languageType;
			var param = CommonUtil.getDictionary("which", GameDataManager.getInstance().languageType.GetName());
			FlurryAnalytics.Instance.LogEventWithParameters("ChangeLanguage", param);
			if (OnLanguageChangeHandler != null)
				OnLanguageChangeHandler(this, null);
		}

		SoundManager.Instance.playsound(0);
		transform.DOScale(0f, 0.25f).OnComplete( () => {
			ShareClass.dialogBackground.SetActive(false);
		});
	}

	public void OnItemClick(LanguageType type)
	{
		UpdateSelectState(type);
		GameDataManager.getInstance().languageType = type;
	}
}
