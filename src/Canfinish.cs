using System;
using System.Collections.Generic;
using UnityEngine;

public class Canfinish
{
	private List<string> jie;

	private int g = -1;

	private List<List<string>> now = new List<List<string>>();

	/// <summary>
	/// Only levels 200 and up have stored answers, under "jie"+level as ';'-separated lists of
	/// ','-separated words. The parsed list is reused while the level is unchanged, but the working
	/// copy is rebuilt on every call.
	/// </summary>
	public void jieinit(int guan)
	{
		if (guan >= 200)
		{
			if (this.g != guan)
			{
				this.g = guan;
				string answers = PlayerPrefs.GetString("jie" + guan.ToString());
				this.jie = new List<string>(answers.Split(new char[]
				{
					';'
				}));
			}
			this.now.Clear();
			foreach (string item in this.jie)
			{
				Debug.LogError(item);
				string[] parts = item.Split(new char[]
				{
					','
				});
				this.now.Add(new List<string>(parts));
			}
        }
       
	}

	/// <summary>
	/// Narrows the candidate answers by the given words in order: a leading "-1" entry is skipped,
	/// a mismatch or a candidate with no word left drops the candidate. Returns true if any
	/// candidate remains.
	/// </summary>
	public bool panduan(List<string> str)
	{
		foreach (string name in str)
		{
			// Walks backwards so RemoveAt does not shift candidates not yet checked.
			for (int i = this.now.Count - 1; i >= 0; i--)
			{
				if (this.now[i].Count > 0 && this.now[i][0] == "-1")
				{
					this.now[i].RemoveAt(0);
				}
				if (this.now[i].Count == 0 || this.now[i][0] != name)
				{
					this.now.RemoveAt(i);
				}
				else
				{
					this.now[i].RemoveAt(0);
				}
			}
		}
		bool result;
		if (this.now.Count <= 0)
		{
			result = false;
		}
		else
		{
			for (int j = 0; j < this.now.Count; j++)
			{
				string text = string.Join(",", this.now[j].ToArray());
				Debug.LogError(text);
			}
			result = true;
		}
		return result;
	}
}
