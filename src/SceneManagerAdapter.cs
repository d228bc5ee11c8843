/*
 * Static helpers that each replace the current scene with one fixed scene through Unity's
 * SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerAdapter {

	public static void LoadStart() {
		SceneManager.LoadScene ("ws_Start");
	}

	public static void LoadPackSelect() {
		SceneManager.LoadScene ("ws_Pack");
	}

	public static void LoadLevelSelect() {
		SceneManager.LoadScene ("ws_Level");
	}

	public static void LoadGame() {
		SceneManager.LoadScene ("ws_Game");
	}

}
