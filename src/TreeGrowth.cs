/*
 * Tracks a static growth count num and a stage index Grownum, with levelnum holding cumulative
 * stage thresholds. Awake computes num from the played levels' per-pack rewards, but only while
 * num is still -1, so the value persists across instances. Grow then picks the stage. addsuye
 * raises num at once and spawns timed arc items that refresh the counter text half a second after
 * each appears. lznum, lnum and nextlznum give the stage size and progress that TreeGrowProgress
 * displays, and Growchange reports when num has crossed into a new stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using valnoVex;
using UnityEngine;
using UnityEngine.UI;
using Model;

public class TreeGrowth : MonoBehaviour
{
	public static int lznum
	{
		get
		{
			// Needs Grownum of at least 1. For example, Grownum 3 gives a stage size of 30 - 8 =
			// 22.
			return TreeGrowth.levelnum[TreeGrowth.Grownum] - TreeGrowth.levelnum[TreeGrowth.Grownum - 1];
		}
	}

	public static int lnum
	{
		get
		{
			// With num 10 and Grownum 3, progress is 10 - 8 = 2.
			return TreeGrowth.num - TreeGrowth.levelnum[TreeGrowth.Grownum - 1];
		}
	}

	public static int nextlznum
	{
		get
		{
			// Returns 0 for the last stage of the table.
			if (TreeGrowth.Grownum < TreeGrowth.levelnum.Length - 1)
			{
				return TreeGrowth.levelnum[TreeGrowth.Grownum + 1] - TreeGrowth.levelnum[TreeGrowth.Grownum];
			}
			return 0;
		}
	}

	private void Awake()
	{
		TreeGrowth.single = this;
		if (TreeGrowth.num == -1)
		{
			this.UpdateTreeGrowth();
		}
		this.suyenum.text = TreeGrowth.num.ToString();
	}

	public void UpdateTreeGrowth()
	{
		int latestLevel = GameDataManager.getInstance().GetLatestLevel();
		List<PackLevel> playedPackLevels = LevelManager.Instance.GetPlayedPackLevels(latestLevel);
		TreeGrowth.num = 0;
		for (int i = 0; i < playedPackLevels.Count; i++)
		{
			PackLevel packLevel = playedPackLevels[i];
			int packTreeReward = GameStrady.GetPackTreeReward(packLevel.index);
			// The last played pack counts only its levels from startOrder up to latestLevel. For
			// example, reward 2, startOrder 40 and latest 45 add 10.
			if (i == playedPackLevels.Count - 1)
			{
				TreeGrowth.num += packTreeReward * (latestLevel - packLevel.startOrder);
			}
			else
			{
				TreeGrowth.num += packTreeReward * packLevel.levelCount;
			}
		}
		TreeGrowth.Grownum = TreeGrowth.Grow();
		this.suyenum.text = TreeGrowth.num.ToString();
	}

	public Sprite Growsprite()
	{
		int num = TreeGrowth.Grownum;
		// Clamps the stage to 1..19, so only TreeSprites indexes 0..18 are read.
		if (TreeGrowth.Grownum > 19)
		{
			num = 19;
		}
		else if (TreeGrowth.Grownum < 1)
		{
			num = 1;
		}
		return this.TreeSprites[num - 1];
	}

	/// <summary>
	/// Returns the first index whose threshold exceeds num: num 8 gives 3. Returns the last index
	/// once num reaches 16000.
	/// </summary>
	private static int Grow()
	{
		int result = TreeGrowth.levelnum.Length - 1;
		for (int i = 0; i < TreeGrowth.levelnum.Length; i++)
		{
			if (TreeGrowth.num < TreeGrowth.levelnum[i])
			{
				result = i;
				break;
			}
		}
		return result;
	}

	public static bool Growchange()
	{
		int num = TreeGrowth.Grow();
		if (num != TreeGrowth.Grownum)
		{
			TreeGrowth.Grownum = num;
			return true;
		}
		return false;
	}

	public void addsuye(int n, Transform parent, float delay)
	{
		for (int i = 0; i < n; i++)
		{
			// Each item starts 0.1 s after the previous one, with the first starting 0.1 s after
			// the given delay.
			delay += 0.1f;
			base.StartCoroutine(this.addactor(parent, delay));
		}
		// num rises immediately, before any item appears; the coroutines only display the value.
		TreeGrowth.num += n;
	}

	private IEnumerator addactor(Transform parent, float time)
	{
		yield return new WaitForSeconds(time);
		Transform tran = UnityEngine.Object.Instantiate<Transform>(this.yeArc);
		tran.SetParent(parent);
		tran.localScale = Vector3.one;
		tran.localPosition = new Vector3(parent.GetComponent<RectTransform>().rect.width * 0.5f, 0f);
		tran.GetComponent<ArcMove>().end = this.yeimage.transform.position;
		yield return new WaitForSeconds(0.5f);
		this.suyenum.text = TreeGrowth.num.ToString();
		yield break;
	}

	public Text suyenum;

	public Transform yeArc;

	public Transform yeimage;

	public static TreeGrowth single;

	/// <summary>
	/// -1 marks num as not yet computed; because it is static, it survives across instances.
	/// </summary>
	private static int num = -1;

	private static int Grownum = 1;

	/// <summary>
	/// Cumulative thresholds; stage i spans from levelnum[i-1] up to levelnum[i].
	/// </summary>
	private static int[] levelnum = new int[]
	{
		0,
		2,
		8,
		30,
		90,
		240,
		570,
		960,
		1320,
		1680,
		2040,
		2400,
		2760,
		3120,
		3510,
		3900,
		4200,
		4500,
		4800,
		5055,
		5455,
		6200,
		7000,
		8000,
		9500,
		12000,
		16000
	};

	public Sprite[] TreeSprites;
}
