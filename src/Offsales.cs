/*
 * Sale popup. action picks one of three offers at random, fills in the texts and scales the panel
 * in after 0.3 s. buy and back both scale it out, hide it along with choujian and the game's
 * zhepanl, and call back into GameControl and RtUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using TORVONO;

public class Offsales : MonoBehaviour {
	private int num;
	public Text hint;
	public Text more;
	public Text MoneyNow;
	public Text MoneyLast;
	public GameObject choujian;
	public GameControl game;
	private string[] off = {"20%",
							"20%",
							"25%",};			
	private int[] hstr = {75,
							165,							
							465,};
	private float[] jstr = {3.99f,
							7.99f,
							14.99f};
	private float[] jlstr = {4.99f,
							9.99f,
							19.99f};
	public void action(){
		gameObject.SetActive (true);
		// The int overload excludes its upper bound, so num is 1, 2 or 3 and indexes the arrays as
		// num-1.
		num = Random.Range (1, 4);
		hint.text = "x " + hstr [num-1];
		more.text = off [num-1];
		MoneyNow.text = string.Format("Now Only  $<color=#FFFF33>{0}</color> !!", jstr [num-1]);
		MoneyLast.text = "$" + jlstr [num-1];
		StartCoroutine (ks ());
	}
	IEnumerator ks(){
		yield return new WaitForSeconds (0.3f);
		Doaction (true);
	}
	public void Doaction(bool n){
		if (n) {
			transform.DOScale (Vector3.one, 0.3f);
		} else {
			transform.DOScale (Vector3.zero, 0.3f);
		}
	}
	public void buy(){
		int n = num + 4;
		UnityInAppsIntegration.type = 1;
		FlurryAnalytics.Instance.LogEventWithParameters ("[SpecialSale]GameCjbuy", valnoVex.CommonUtil.getDictionary ("item", n.ToString ()));
		PlaySound.Psound.playsound (0);
		// Offers 1-3 map to product IDs 5-7, with type set to 1 just before the purchase.
		UnityInAppsIntegration.THIS.BuyProductID (num + 4);
		StartCoroutine (ator ());
	}
	public void back(){
		PlaySound.Psound.playsound (0);
		StartCoroutine (ator ());
	}
	IEnumerator ator(){
		Doaction (false);
		yield return new WaitForSeconds (0.3f);
		gameObject.SetActive (false);
		choujian.SetActive (false);
		game.zhepanl.SetActive (false);
		game.ClearandSet ();
		RtUtil.popupDialog ();
	}
}
