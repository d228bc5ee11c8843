/*
 * Tracks the bonus words of the current level, checks guessed words against them and shows each
 * found word as a row with its coin value in a panel that scales open and shut. init loads the
 * level's bonus words and the finds saved earlier, containtype sorts each guess and records new
 * finds, and addT lays out rows, reusing rows that clear has pooled. After each new find the found
 * list is saved through GameDataManager.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Model;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using valnoVex;

public class Epanl : MonoBehaviour
{
	public Transform BonusWordsDialog;

	public Transform BonusWordFound;

	[HideInInspector]
	public bool IsShowing;

	public GameObject BonusContentRoot;

	public Text ExtraWordNumText;

	private int _totalCoins;

	/// <summary>
	/// Count of bonus words found in this level; init resets it and containtype raises it.
	/// </summary>
	public static int BounsWordNum;

	public GameObject ExtraWordBtn;

	/// <summary>
	/// Rows on display, in layout order; the second list holds hidden rows that addT reuses before
	/// it creates new ones.
	/// </summary>
	List<UIRewardBonusWord> dangq = new List<UIRewardBonusWord>();
	List<UIRewardBonusWord> yubei = new List<UIRewardBonusWord>();

	public GameController gameController;
	public void init(LevelItem levelItem)
	{
		_totalCoins = 0;
		_levelItem = levelItem;
		BounsWordNum = 0;
		// Bonus words are tracked only on the latest unlocked level; on any other level the button
		// hides and no list is loaded here.
		if (ShareClass.level != GameDataManager.getInstance().GetLatestLevel())
		{
			ExtraWordBtn.SetActive(false);
			return;
		}
		ExtraWordBtn.SetActive(true);
		if (LevelManager.moreW!=null)
		{
			// The bonus words arrive as one ';'-separated string, and the saved finds are then
			// read into the same level item.
			_levelItem.BonusWordList = new List<string>(LevelManager.moreW.Split(';'));
			GameDataManager.getInstance().GetLastBonusWordFound(ref _levelItem);
			if (levelItem.finishedBonusWords != null)
			{
				foreach (var bonusWord in levelItem.finishedBonusWords)
				{
					addT(bonusWord);
				}

				BounsWordNum = _levelItem.finishedBonusWords.Count;
			}
		}
	}

	private Queue<string> ystr = new Queue<string>();
	private LevelItem _levelItem;

	public bool Showing;

	public int containtype(string str)
	{
		int back = 0;

		if (_levelItem.BonusWordList == null)
		{
			return 0;
		}

		if (_levelItem.BonusWordList.Contains(str))
		{
			back = 1;
			if (_levelItem.finishedBonusWords.Contains(str))
			{
				back = 2;
			}
		}

		// Only a new find (1) is recorded; 0 means not a bonus word and 2 means already found. The
		// row appears after 0.3 s plus 0.1 s per letter, so a 5-letter word shows after 0.8 s.
		if (back == 1)
		{
			ystr.Enqueue(str);
			int len = str.Length;
			float tep = 0.3f + 0.1f * len;
			Invoke("yanchiset", tep);
			_levelItem.finishedBonusWords.Add(str);
			BounsWordNum++;
			GameDataManager.getInstance().SetLastBonusWordFound(_levelItem);
		}

		return back;
	}

	public int GetTotalBonusCoins()
	{
		return _totalCoins;
	}

	/// <summary>
	/// Each timer takes the oldest queued word, so rows keep the order in which the words were
	/// found.
	/// </summary>
	private void yanchiset()
	{
		addT(ystr.Dequeue());
	}

	public void Show(bool btn)
	{
		Showing = btn;
		gameController.SetLettersState(!btn);
		if(btn)
        {
			SoundManager.Instance.playsound(0);
		}
		
		BonusWordsDialog.DOComplete();
		// The running tween is completed first so that animations do not stack. A show request
		// while the panel is open does nothing; past this check the call toggles: a closed panel
		// opens and an open one closes.
		if (btn && IsShowing)
		{
			return;
		}

		if (!IsShowing)
		{
			gameObject.SetActive(true);
			BonusWordsDialog.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
		}
		else
		{
			BonusWordsDialog.DOScale(Vector3.zero, 0.25f).OnComplete(() => { gameObject.SetActive(false); });
		}

		IsShowing = !IsShowing;
		ShareClass.Epanlf = IsShowing;
	}

	void addT(string bonusWord)
	{
		UIRewardBonusWord item;
		if (yubei.Count > 0)
		{
			item = yubei[0];
			yubei.RemoveAt(0);
			item.gameObject.SetActive(true);
		}
		else
		{
			item = Create();
		}

		// Rows fill columns of five: the 7th word (count 6) gets row 1 and col 1, which places it
		// at (304, -300).
		int count = dangq.Count;
		int row = count / 5; //计算行
		int col = count % 5; //计算列
		int coin = GetBonusCoin(bonusWord);
		_totalCoins += coin;
		item.Show(bonusWord, coin);
		item.setposition(new Vector2(64 + 240 * row, -220 - 80 * col));
		dangq.Add(item);
		ExtraWordNumText.text = dangq.Count.ToString();
	}

	public int GetBonusCoin(string bonusWord)
	{
		if (GameDataManager.getInstance().IsNewBonusCoinStragdy())
		{
			return GameStrady.getInstance().GetBonusCoin(bonusWord, _levelItem.order);
		}

		if (bonusWord.Length >= 4)
		{
			return 3;
		}

		if (bonusWord.Length == 3)
		{
			return 2;
		}

		return 1;
	}

	UIRewardBonusWord Create()
	{
		Transform t = Instantiate<Transform>(BonusWordFound);
		t.SetParent(BonusContentRoot.transform);
		t.localScale = Vector2.one;
		UIRewardBonusWord tip = t.GetComponent<UIRewardBonusWord>();
		return tip;
	}

	public void clear()
	{
		foreach (var uiRewardBonusWord in dangq)
		{
			uiRewardBonusWord.gameObject.SetActive(false);
			yubei.Add(uiRewardBonusWord);
		}

		dangq.Clear();
		ExtraWordNumText.text = null;
		PlayerPrefs.DeleteKey(PlayPrefConstant.KEY_BONUS_WORD_FOUND(LanguageType.NONE));
	}
}
