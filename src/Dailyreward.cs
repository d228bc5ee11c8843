/*
 * Runs a seven-day sign-in reward panel. The static rewardf reads the saved "date" and "signNum"
 * to decide whether today's reward is available, and sets the shared day index n. Start must run
 * after rewardf because it uses n to mark earlier days taken and highlight day n. sign pays num[n]
 * coins and closes the panel; the amounts depend on the saved "lbanben" value.
 */
using DG.Tweening;
using TORVONO;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Dailyreward : MonoBehaviour
{
	private int[] num;

	public Sprite[] image;

	public GameObject[] now;

	public GameObject zhengPanel;

	public GameObject[] ze;

	public GameObject[] tian;

	public Text[] ctext;

	public Button signbtn;

	private static int n;

	private void Start()
	{
		// Exact float comparison: only a saved 2.15f gives the rising 1,1,1,2,2,2,3 rewards, and
		// any other value gives 1 a day.
		if (PlayerPrefs.GetFloat("lbanben") == 2.15f)
		{
			this.num = new int[]
			{
				1,
				1,
				1,
				2,
				2,
				2,
				3
			};
		}
		else
		{
			this.num = new int[]
			{
				1,
				1,
				1,
				1,
				1,
				1,
				1
			};
		}
		// ctext, ze, tian and now each need at least seven entries.
		for (int i = 0; i < 7; i++)
		{
			this.ctext[i].text = "x " + this.num[i].ToString();
		}
		for (int j = 0; j < Dailyreward.n; j++)
		{
			this.ze[j].SetActive(true);
			this.tian[j].SetActive(false);
		}
		this.now[Dailyreward.n].GetComponent<Image>().sprite = this.image[1];
		this.Doaction(true);
    }

	public static bool rewardf()
	{
		bool result;
		// On first run it records today, starts at day 0 and grants the reward.
		if (!PlayerPrefs.HasKey("date"))
		{
			PlayerPrefs.SetString("date", DateTime.Now.ToShortDateString());
			PlayerPrefs.SetInt("signNum", 0);
			Dailyreward.n = 0;
			result = true;
		}
		else
		{
			Dailyreward.n = PlayerPrefs.GetInt("signNum");
			string today = DateTime.Now.ToShortDateString();
			string lastDate = PlayerPrefs.GetString("date");
			DateTime time_start = Convert.ToDateTime(lastDate);
			DateTime time_end = Convert.ToDateTime(today);
			// Days are counted on short date strings, so 23:59 to 00:01 counts as one day; with n
			// = 6 and the last sign yesterday, n reaches 7 and wraps to 0. A gap over one day, or
			// a negative one after a clock change, resets to day 0 and still grants.
			TimeSpan time_span = time_end - time_start;
			if (time_span.Days == 0)
			{
				result = false;
			}
			else
			{
				if (time_span.Days == 1)
				{
					Dailyreward.n++;
					if (Dailyreward.n == 7)
					{
						Dailyreward.n = 0;
					}
					PlayerPrefs.SetInt("signNum", Dailyreward.n);
				}
				else
				{
					Dailyreward.n = 0;
					PlayerPrefs.SetInt("signNum", Dailyreward.n);
				}
				// The date is saved when availability is checked, not when sign is pressed.
				PlayerPrefs.SetString("date", today);
				result = true;
			}
		}
		return result;
	}

	public void Doaction(bool flag)
	{
		if (flag)
		{
			base.transform.DOScale(Vector3.one, 0.3f);
		}
		else
		{
			base.transform.DOScale(Vector3.zero, 0.3f);
		}
	}

	public void sign()
	{
		// Disabling the button first means a second tap cannot pay again.
		this.signbtn.enabled = false;
		this.now[Dailyreward.n].GetComponent<Image>().sprite = this.image[0];
		this.ze[Dailyreward.n].SetActive(true);
		this.tian[Dailyreward.n].SetActive(false);
		jinbi.addcoin(this.num[Dailyreward.n]);
		base.StartCoroutine(this.Sn());
	}

	/// <summary>
	/// Shows the taken sprite, waits 1 s, shrinks over 0.3 s, then hides this panel and zhengPanel.
	/// </summary>
	private IEnumerator Sn()
	{
		this.now[Dailyreward.n].GetComponent<Image>().sprite = this.image[0];
		yield return new WaitForSeconds(1f);
		this.Doaction(false);
		yield return new WaitForSeconds(0.3f);
		base.gameObject.SetActive(false);
		this.zhengPanel.SetActive(false);
		yield break;
	}
}
