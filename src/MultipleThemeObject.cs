/*
 * On start, keeps active only the child that matches the current theme, spaceObject for Space or
 * dynamicObject for Dynamic, and deactivates every other child.
 */
using UnityEngine;

public class MultipleThemeObject : MonoBehaviour {
	public GameObject spaceObject;
	public GameObject dynamicObject;

	public void Start() {
		ThemeManager.Theme theme = ThemeManager.GetCurrentTheme();
		for (int i = 0; i < transform.childCount; ++i) {
			GameObject child = transform.GetChild(i).gameObject;
			child.SetActive(child == spaceObject && theme == ThemeManager.Theme.Space || child == dynamicObject && theme == ThemeManager.Theme.Dynamic);
		}
	}
}
