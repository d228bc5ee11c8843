/*
 * Theme picker: Show records the current theme and pops the body in, theme clicks only mark a
 * selection, and Dismiss either applies a changed theme by reloading the scene or shrinks the body
 * away. The static dialogInScene refers to the last dialog that woke, and the static isShowing
 * flag turns repeated Show or Dismiss calls into no-ops.
 */
using UnityEngine;
using valnoVex;
using DG.Tweening;

public class ThemeSelectDialog : MonoBehaviour {
	private static bool isShowing = false;
	private static ThemeSelectDialog dialogInScene = null;

	public Transform dialogBody;
	public GameObject spaceSelect;
	public GameObject dynamicSelect;

	private ThemeManager.Theme oldTheme;
	private ThemeManager.Theme newTheme;

	public void Awake() {
		if (dialogInScene != null) {
			Debug.Log("It's unnecessary to create multiple ThemeSelectDialog in the same scene.");
		}
		dialogInScene = this;

		// Zero scale keeps the dialog hidden until Show.
		gameObject.transform.localScale = Vector3.zero;
	}

	public static void ShowInScene() {
		if (dialogInScene != null) {
			dialogInScene.Show();
		}
	}

	public static bool DismissInScene() {
		// Returns false when there is no dialog or it is not showing.
		return dialogInScene != null && dialogInScene.Dismiss();
	}

	public void Show() {
		if (isShowing) {
			return;
		}
		Singleton<Model.GameDataManager>.getInstance().SetNotifyThemeForOldUser();
		isShowing = true;

		this.oldTheme = ThemeManager.GetCurrentTheme();
		SetThemeSelected(this.oldTheme);

		SoundManager.Instance.playsound(0);

		gameObject.transform.localScale = Vector3.one;
		dialogBody.transform.localPosition = Vector3.zero;
		// The body grows from zero at the center with an overshoot ease over 0.25 seconds.
		dialogBody.transform.localScale = Vector3.zero;
		dialogBody.DOScale(1, 0.25f).SetEase(Ease.OutBack);
	}


	private void SetThemeSelected(ThemeManager.Theme theme) {
		newTheme = theme;
		spaceSelect.SetActive(theme == ThemeManager.Theme.Space);
		dynamicSelect.SetActive(theme == ThemeManager.Theme.Dynamic);
	}

	public void Close() {
		Dismiss();
	}

	public bool Dismiss() {
		if (!isShowing) {
			return false;
		}
		isShowing = false;


		SoundManager.Instance.playsound(0);

		// A changed theme is only logged, saved and reloaded here; otherwise the root is hidden
		// after the shrink ends.
		if (oldTheme != newTheme) {
			CommonUtil.FlurryAndLog(true, "ChangeTheme", "change", oldTheme == ThemeManager.Theme.Space ? "old-to-new" : "new-to-old");
			ThemeManager.SetCurrentTheme(newTheme);
			ThemeManager.ReloadScene();
		} else {
			dialogBody.DOScale(0, 0.25f).OnComplete(() => {
				gameObject.transform.localScale = Vector3.zero;
			});
		}

		return true;
	}

	public void OnDestroy() {
		// Clears the reference only if this instance is still registered, so a newer dialog stays
		// set.
		if (dialogInScene == this) {
			dialogInScene = null;
		}
	}

	public void OnSpaceThemeClick() {
		SetThemeSelected(ThemeManager.Theme.Space);
	}
	public void OnDynamicThemeClick() {
		SetThemeSelected(ThemeManager.Theme.Dynamic);
	}
}
