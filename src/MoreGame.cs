/*
 * Panel of buttons linking to other apps in the store. back slides it 1000 units right, then hides
 * it along with zhengPanel and restores its position so the next opening starts in place.
 */
using UnityEngine;
using System.Collections;
using DeadMosquito.AndroidGoodies;
using DG.Tweening;
using TORVONO;

public class MoreGame : MonoBehaviour {
	public GameObject zhengPanel;
	private string[] games = new string[]{
		"com.example.moregame.one",
		"com.example.moregame.two",
		"com.example.moregame.three",
		"com.example.moregame.four"
	};
	public void back(){
		PlaySound.Psound.playsound (0);
		StartCoroutine (move ());
	}
	IEnumerator move(){		
		RectTransform rt = transform.GetComponent<RectTransform> ();
		Vector2 n = rt.anchoredPosition;
		transform.DOLocalMoveX (1000, 0.5f);
		yield return new WaitForSeconds (0.5f);
		zhengPanel.SetActive(false);
		gameObject.SetActive (false);
		rt.anchoredPosition = n;
	}
	/// <summary>
	/// n indexes games, so it must be 0 to 3. With the store app installed, a market link is
	/// opened; otherwise the store web page is.
	/// </summary>
	public void gamebtn(int n){
		FlurryAnalytics.Instance.LogEventWithParameters ("[More Game]", valnoVex.CommonUtil.getDictionary ("item", n.ToString ()));
		PlaySound.Psound.playsound (0);
		if (AndroidUtils.IsPackageInstalled ("com.android.vending")) {
			Application.OpenURL ("market://details?id="+ games[n]);
		} else {
			Application.OpenURL ("http://play.google.com/store/apps/details?id="+ games[n]);
		}
	}
}
