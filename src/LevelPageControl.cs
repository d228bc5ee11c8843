/*
 * Shows the 42 named pages as a scrolling list. Start finds the first tier whose finish count has
 * not reached its level count, picks the page holding the next level and scrolls to it. moveactor
 * then creates the page buttons, configures each one through Pagebtn.set, and bounces those from
 * that page on. Escape returns to the start scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TORVONO;

public class LevelPageControl : MonoBehaviour {
	public Shangcheng sc;
	public RectTransform scroRt;
	public Transform grid;
	public Transform pagetran;
	public Sprite[] yansebj;
	public GameObject spePanl;
	public GameObject schengbtn;
	private int pnum;
	public static string[] pagestr = {"Atom","Cell","Seed","Sprout","Root","Saplings","Leaf","Petal","Bud","Inflorescence","Rose","Tulip","Lily","Sunflower","Daisy","Bush","Poplar","Pine","Willow","Maple","Taxad","Cypress","Bamboo","Oak","CoCo","Grass","Babysbreath","Peony","Cactus","Carnation","Violet","Aloe","Mimosa","Ginkgo","Lotus","Coral","Algae","Kelp","River","Mountain","Manor","Forest"};
	private int[] lnum;
	private int n;
	// Use this for initialization
	void Start () {
		lnum = new int[]{PlayerPrefs.GetInt("levelnum0"),PlayerPrefs.GetInt("levelnum1"),PlayerPrefs.GetInt("levelnum2"),PlayerPrefs.GetInt("levelnum3")};
		float height;
		height = scroRt.rect.height;
		float f = 6450 - height;
		float hf = 0;
		// Example: with tier 0 complete, finishnum1 = 30 and levelnum1 = 80, pnum = 30/20 + 2 = 3
		// and hf = 30 + 3*150 = 480. hf adds 30 per earlier tier to match the gaps moveactor
		// leaves between tiers.
		if (PlayerPrefs.GetInt ("finishnum0") != lnum [0]) {
			pnum = PlayerPrefs.GetInt ("finishnum0")/(lnum[0]/2);
		} else if (PlayerPrefs.GetInt ("finishnum1") != lnum [1]) {
			hf = 30;
			pnum = PlayerPrefs.GetInt ("finishnum1")/(lnum[1]/4)+2;
		} else if (PlayerPrefs.GetInt ("finishnum2") != lnum [2]) {
			hf = 60;
			pnum = PlayerPrefs.GetInt ("finishnum2")/(lnum[2]/6)+6;
		} else if (PlayerPrefs.GetInt ("finishnum3") != lnum [3]) {
			hf=90;
			pnum = PlayerPrefs.GetInt ("finishnum3")/(lnum[3]/8)+12;
		} else if (PlayerPrefs.GetInt ("finishnum4") != 200) {
			hf = 120;
			pnum = PlayerPrefs.GetInt ("finishnum4")/20+20;
		} else {
			hf = 150;
			pnum = PlayerPrefs.GetInt ("finishnum5")/20+30;
		}
		hf += pnum*150;
		// The scroll is capped at 6450 minus the viewport height, and pnum is lowered to the page
		// at that cap.
		if (hf > f) {
			hf = f;
			pnum = (int)f/150;
		}
		grid.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, hf);
		StartCoroutine (moveactor ());

	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			back();
		}
		if ((!spePanl.activeSelf) && (!schengbtn.activeSelf)) {
			schengbtn.SetActive(true);
		}
	}
	IEnumerator moveactor(){
		float x = 20;
		yield return null;
		int gnum = 42;
		for (int i=0; i<gnum; i++) {
			Transform btn = Instantiate(pagetran);
			btn.SetParent (grid);
			btn.localScale = Vector2.one;
			btn.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, -x);
			Pagebtn page = btn.GetComponent<Pagebtn>();
			page.neir.sprite = Resources.Load<Sprite>("new/gqtp"+(i+1));
			page.pagetext.text = pagestr[i];
			page.set(i);
			x += 150;
			// Indices 1, 5, 11, 19 and 29 end a tier, so an extra 30 units follows them on top of
			// the 150 per page.
			if(i==1 || i==5 || i==11 || i==19 || i==29){
				x += 30;
			}
			// From pnum on, creation pauses one frame per page, so these pages appear and bounce
			// one at a time.
			if(i>=pnum){
				yield return null;
				StartCoroutine(bianxing(btn));
			}
		}
	}
	IEnumerator bianxing(Transform tran){
		float ne = tran.localPosition.y;
		tran.DOLocalMoveY (ne + 10, 0.2f);
		yield return new WaitForSeconds (0.2f);
		tran.DOLocalMoveY (ne - 5, 0.2f);
		yield return new WaitForSeconds (0.2f);
		tran.DOLocalMoveY (ne, 0.2f);
	}
	public void back(){
		PlaySound.Psound.playsound (0);
		SceneManager.LoadScene("StartScene");
	}
	public void Shangchengbtn(){
		FlurryAnalytics.Instance.LogEvent ("[Shangc]Slect");
		PlaySound.Psound.playsound (0);
		sc.gameObject.SetActive (true);
		sc.Doaction (true);
	}
}
