/*
 * Shows a daily reward slot panel at most once per calendar day, using a stored short date string.
 * When it is due, the panel slides in from above. spin asks for the coin amount and splits it into
 * hundreds, tens and units digits, and spins three reels that land on those digits. Each reel n
 * scrolls the rect pair btn[n] and btn[n+3] and swaps texts text[n] and text[n+3]. guanbi runs
 * after 5.5 seconds or from guan; it slides the panel out, raises OnDailySlotClose and hides the
 * panel.
 */
using UnityEngine;
using System.Collections;
using System;
using Model;
using DG.Tweening;
using UnityEngine.UI;
using valnoVex;

public class Daily : MonoBehaviour
{
	public RectTransform[] btn;

	public Text[] text;

	public Button spinbtn;

	public GameObject guanbtn;

	public Action OnDailySlotClose;

	public bool CheckShowDailyReward()
	{
		bool reslut = false;
		string time = GameDataManager.getInstance().GetDailyRewardTime();
		if (string.IsNullOrEmpty(time))
		{
			GameDataManager.getInstance().SetDailyRewardTime(System.DateTime.Now.ToShortDateString());
			reslut = true;
		}
		else
		{
			string nowTime = System.DateTime.Now.ToShortDateString();   //当前时间;

			DateTime time1 = System.Convert.ToDateTime(time);
			DateTime time2 = System.Convert.ToDateTime(nowTime);

			// Both dates parse to midnight, so Days counts whole days. A stored date earlier than
			// today triggers the reward; a stored future date does not.
			if ((time2 - time1).Days > 0)
			{
				GameDataManager.getInstance().SetDailyRewardTime(nowTime);
				reslut = true;
			}
		}
		if (reslut)
		{

			NotificationModel.Instance.NotifyDailyReward();
			ShareClass.OnDialogShow();
			gameObject.SetActive(true);
			transform.DOLocalMoveY(1500, 0.3f).From().SetEase(Ease.OutBack);
		}
		return reslut;
	}

	public void spin()
	{
		SoundManager.Instance.playsound(0);

		int reward = GameStrady.getInstance().GetDailyRewardCoins();
		Debug.LogError(reward);
		// A reward of 357 gives reels 3, 5 and 7. An amount of 1000 or more puts a two-digit
		// number on the first reel.
		StartCoroutine(zhunandong(0, reward / 100));

		int s = reward % 100;

		StartCoroutine(zhunandong(1, s / 10));
		StartCoroutine(zhunandong(2, s % 10));

		CoinRecorder.single.addcoin(reward, this.transform, 4, true);
		spinbtn.interactable = false;

		Invoke("guanbi", 5.5f);

		dailyjibi.dong();
		guanbtn.SetActive(false);
	}

	void guanbi()
	{
		transform.DOLocalMoveY(-1500, 0.3f).OnComplete(() =>
		{
			if (OnDailySlotClose != null)
			{
				OnDailySlotClose();
			}
			ShareClass.OnDialogDimiss();
			gameObject.SetActive(false);
		});

	}

	public void guan()
	{
		SoundManager.Instance.playsound(0);

		guanbi();
	}


	IEnumerator zhunandong(int n, int num)
	{
		// Reels 0, 1 and 2 sit at x = -240, 0 and 240.
		int x = 240 * (n - 1);

		int z = randif(0);
		text[n + 3].text = "" + z;
		// Reel n stops after 20+5n steps, so the reels stop from left to right. Each of the last
		// five steps is 0.05s slower than the one before.
		int t2 = 20 + 5 * n;

		float t = 0.1f;
		int j = 0;
		while (true)
		{
			btn[n].DOLocalMoveY(-240, t).SetEase(Ease.Linear);
			btn[n + 3].GetComponent<RectTransform>().DOLocalMoveY(0, t).SetEase(Ease.Linear);
			yield return new WaitForSeconds(t);
			j++;
			if (j == t2)
				break;
			btn[n].anchoredPosition = new Vector2(x, 0);
			btn[n + 3].anchoredPosition = new Vector2(x, 240);
			text[n].text = "" + z;
			if (j > t2 - 6)
				t = t + 0.05f;
			// On the next-to-last step the target digit goes into the incoming text, so it is the
			// face in view when the loop breaks.
			if (j == t2 - 1)
				z = num;
			else
				z = randif(z);
			text[n + 3].text = "" + z;
		}
	}

	/// <summary>
	/// Returns a random digit from 0 to 9 that differs from n, so two faces in a row never show the
	/// same digit.
	/// </summary>
	int randif(int n)
	{
		while (true)
		{
			int z = UnityEngine.Random.Range(0, 10);
			if (z != n)
			{
				return z;
			}
		}
	}
}
