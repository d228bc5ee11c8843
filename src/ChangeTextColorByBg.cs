/*
 * Colors a Text once at start by whether the current dynamic background is light.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextColorByBg : MonoBehaviour {
	public Text text;
	public Color lightBgColor;
	public Color darkBgColor;

	public void Start() {
		bool isLightTheme = DynamicBgManager.GetCurrentBgInfo().isLightTheme;
		text.color = isLightTheme ? this.lightBgColor : this.darkBgColor;
	}
}
