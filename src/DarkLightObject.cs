/*
 * On start, keeps active only the child that matches the current background's light or dark theme
 * and deactivates every other child.
 */
using UnityEngine;

public class DarkLightObject : MonoBehaviour {
	public GameObject lightObject;
	public GameObject darkObject;

	public void Start() {
		bool isLightTheme = DynamicBgManager.GetCurrentBgInfo().isLightTheme;
		for (int i = 0; i < transform.childCount; ++i) {
			GameObject child = transform.GetChild(i).gameObject;
			child.SetActive(child == lightObject && isLightTheme || child == darkObject && !isLightTheme);
		}
	}
}
