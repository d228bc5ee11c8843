/*
 * On start, shows the sprite for the current theme, Dynamic or otherwise Space, and hides the
 * Image when that sprite is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeImage : MonoBehaviour {
	public Sprite spaceImage;
	public Sprite dynamicImage;
	
	public void Start() {
		Image image = GetComponent<Image>();
		if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic) {
			if (dynamicImage == null) {
				image.enabled = false;
			} else {
				image.enabled = true;
				image.sprite = dynamicImage;
			}
		} else {
			if (spaceImage == null) {
				image.enabled = false;
			} else {
				image.enabled = true;
				image.sprite = spaceImage;
			}
		}
	}
}
