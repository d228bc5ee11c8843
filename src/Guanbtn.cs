/*
 * Numbers one level button from the statics tnum and Gnum set by GuanControl, marks it locked,
 * current or finished, and on click passes its index on through Gnum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Guanbtn : MonoBehaviour {
	public Text numtitle;
	public Text numtext;
	public Image biaozhi;
	public Image yuan;
	public Sprite[] images;
	public static int Gnum;
	public static int tnum;
	public Image hentiao;
	private int snum;
	// Use this for initialization
	void Start () {
		string n = tnum.ToString();
		numtitle.text = n;
		numtext.text = "Level " + n;
		snum = tnum + Gnum-1;
		// d is the level's index within its tier; when it equals the tier's finish count, this is
		// the next playable level.
		int d = snum-Pagebtn.level*200;
		int cp = PlayerPrefs.GetInt ("finishnum" + Pagebtn.level.ToString());
		if (d > cp) {
			biaozhi.sprite = images [2];
			gameObject.GetComponent<Button> ().interactable = false;
			transform.GetComponent<CanvasGroup> ().alpha = 0.3f;
		} else if(d == cp){
			biaozhi.sprite = images[0];
		}else{
			biaozhi.sprite = images[1];
		}
		tnum++;
	}
	public void Guanselect(){
		PlaySound.Psound.playsound (0);
		Gnum = snum;
		SceneManager.LoadScene ("GameScene");
	}
}
