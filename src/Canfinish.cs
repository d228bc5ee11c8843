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
		bool flag = guan < 200;
		if (!flag)
		{
			bool flag2 = this.g != guan;
			if (flag2)
			{
				this.g = guan;
				string @string = PlayerPrefs.GetString("jie" + guan.ToString());
				string[] collection = @string.Split(new char[]
				{
					';'
				});
				this.jie = new List<string>(collection);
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
		using (List<string>.Enumerator enumerator = str.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string name = enumerator.Current;
				// Walks backwards so RemoveAt does not shift candidates not yet checked.
				for (int i = this.now.Count - 1; i >= 0; i--)
				{
					bool flag = this.now[i].Count > 0 && this.now[i][0] == "-1";
					if (flag)
					{
						this.now[i].RemoveAt(0);
					}
					bool flag2 = this.now[i].Count == 0 || this.now[i][0] != name;
					if (flag2)
					{
						this.now.RemoveAt(i);
					}
					else
					{
						this.now[i].RemoveAt(0);
                    }
				}
			}
		}
		bool flag3 = this.now.Count <= 0;
		bool result;
		if (flag3)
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
