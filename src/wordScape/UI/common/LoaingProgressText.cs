/*
 * Cycles the attached Text through one, two and three dots, changing every 0.1 seconds for as long
 * as the object lives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace wordScape.UI.common
{
	[RequireComponent(typeof(Text))]
	public class LoaingProgressText:MonoBehaviour
	{
		private Text _text;
		private float timeInterval = 0.1f;

		void Awake ()
		{
			_text = GetComponent<Text>();
			// Starts at one dot, so the text reads one, two, three, then one dot again.
			_text.text = ".";
			StartCoroutine (LoadingAnimation ());
		}

		void OnDestroy ()
		{
			StopCoroutine (LoadingAnimation ());
		}

		IEnumerator LoadingAnimation ()
		{
			while (true)
			{
				yield return new WaitForSeconds (timeInterval);
				_text.text = "..";
				yield return new WaitForSeconds (timeInterval);
				_text.text = "...";
				yield return new WaitForSeconds (timeInterval);
				_text.text = ".";
			}
		}
	}
}
