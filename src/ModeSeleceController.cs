/*
 * Mode-selection screen: each button plays a click sound, logs the chosen mode to Flurry, then
 * loads "StartScene" or the theme start scene. Start skips straight to the word-cross start when
 * GameDataManager says the two-mode screen should not show. Escape opens the quit panel.
 */
using TORVONO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModeSeleceController : MonoBehaviour
{

	public quitPanl Quit;

	public void OnWordFindClick()
	{

		SoundManager.Instance.playsound(0);
		ShowWordFind();
	}

	private static void ShowWordFind()
	{
		logModeEvent(false);
		SceneManager.LoadScene("StartScene");
	}

	private static void logModeEvent(bool wordscape)
	{
		// Both modes log under the same "[Mode]WordFind" event name; only the "mode" parameter
		// tells them apart.
		string val = wordscape ? "wordscape" : "wordfind";
		Dictionary<string, string> parameters = new Dictionary<string, string>
		{
			{
				"mode",
				val
			}
		};
		SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters("[Mode]WordFind", parameters);
	}

	public void OnWordScapeClick()
	{

		SoundManager.Instance.playsound(0);
		ShowWordCross();
	}

	public static void ShowWordCross()
	{
		logModeEvent(true);
		ThemeManager.LoadStartScene();
	}

	private void Start()
	{
		LevelManager levelManager = valnoVex.SingletonMono<LevelManager>.Instance;
		ADManager adManager = valnoVex.SingletonMono<ADManager>.Instance;
		// When the two-mode screen is turned off, this scene is bypassed at once.
		if (!valnoVex.Singleton<Model.GameDataManager>.getInstance().IsShowTwoMode())
		{
			ShowWordCross();
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Quit.quitbtn();
		}
	}
}
