/*
 * Builds the scrolling list of level buttons for the page chosen in Pagebtn.pnum. Start works out
 * how many levels the page holds and how many are finished, then sizes the grid and scrolls it to
 * the first unfinished one. moveactor then creates the buttons, which number themselves from
 * static counters set in Guanbtn, and bounces those from that point down. Escape returns to the
 * page list, and the shop button comes back whenever both it and spePanl are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TORVONO;

public class GuanControl : MonoBehaviour {
	public RectTransform scroRt;
	public Transform grid;
	public Transform level;
	public Text title;
	public GameObject spePanl;
	public GameObject schengbtn;
	private int gnum;
	public Shangcheng sc;
	private int guantotal;
	// Use this for initialization
	void Start () {
		title.text = LevelPageControl.pagestr [Pagebtn.pnum];
		int fachen;
		// Tiers span 2, 4, 6, 8 and 10 pages and then the rest. The first four tiers split their
		// level count evenly over their pages, while the last two use 20 per page, and each tier's
		// level numbers start 200 above the previous one. Example: pnum = 3, levelnum1 = 80 and
		// finishnum1 = 30 give 20 levels, Gnum = 220 and gnum = 10.
		if (Pagebtn.pnum < 2) {
			guantotal = PlayerPrefs.GetInt ("levelnum0") / 2;
			fachen = PlayerPrefs.GetInt ("finishnum0");
			gnum = fachen - guantotal * Pagebtn.pnum;
			Guanbtn.Gnum = guantotal * Pagebtn.pnum;
		} else if (Pagebtn.pnum < 6) {
			guantotal = PlayerPrefs.GetInt ("levelnum1") / 4;
			fachen = PlayerPrefs.GetInt ("finishnum1");
			gnum = fachen - guantotal * (Pagebtn.pnum - 2);
			Guanbtn.Gnum = guantotal * (Pagebtn.pnum-2)+200;
		} else if (Pagebtn.pnum < 12) {
			guantotal = PlayerPrefs.GetInt ("levelnum2") / 6;
			fachen = PlayerPrefs.GetInt ("finishnum2");
			gnum = fachen - guantotal * (Pagebtn.pnum - 6);
			Guanbtn.Gnum = guantotal * (Pagebtn.pnum-6)+400;
		} else if (Pagebtn.pnum < 20) {
			guantotal = PlayerPrefs.GetInt ("levelnum3") / 8;
			fachen = PlayerPrefs.GetInt ("finishnum3");
			gnum = fachen - guantotal * (Pagebtn.pnum - 12);
			Guanbtn.Gnum = guantotal * (Pagebtn.pnum-12)+600;		
		} else if (Pagebtn.pnum < 30) {
			guantotal = 20;
			fachen = PlayerPrefs.GetInt ("finishnum4");
			gnum = fachen - guantotal * (Pagebtn.pnum - 20);
			Guanbtn.Gnum = guantotal * (Pagebtn.pnum-20)+800;		
		} else {
			guantotal = 20;
			fachen = PlayerPrefs.GetInt ("finishnum5");
			gnum = fachen - guantotal * (Pagebtn.pnum - 30);
			Guanbtn.Gnum = guantotal * (Pagebtn.pnum-30)+1000;	
		}
		if (gnum >= guantotal) {
			gnum = guantotal - 1;
		}
		RectTransform grectt = grid.GetComponent<RectTransform> ();
		Vector2 gsize = grectt.sizeDelta;
		// Each row is 150 units tall, plus a 20-unit top margin. The scroll offset is capped at
		// content height minus viewport height so the list cannot scroll past its end, and gnum is
		// recomputed from that cap.
		gsize.y = guantotal * 150 + 20;
		grectt.sizeDelta = gsize;
		float height;
		height = scroRt.rect.height;

		float fg = gsize.y - height;
		float g = gnum * 150f;
		if (g > fg) {
			g = fg;
			gnum = (int)fg/150;
		}
		grectt.anchoredPosition = new Vector2 (0, g);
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
		// Each Guanbtn reads and increments tnum in its Start, so the counter has to be reset to 1
		// before any button is created.
		Guanbtn.tnum = 1;
		yield return null;
		Sprite sp = Resources.Load<Sprite> ("new/g"+(Pagebtn.pnum+1));
		for (int i=0; i<guantotal; i++) {
			Transform btn = Instantiate(level);
			btn.SetParent (grid);
			btn.localScale = Vector2.one;
			int n = 20 + i*150;
			btn.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, -n);
			btn.GetComponent<Guanbtn>().yuan.sprite = sp;
			if(i>=gnum){
				StartCoroutine(bianxing(btn));
				yield return null;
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
		SceneManager.LoadScene("LevelPageScene");
	}
	public void Shangchengbtn(){
		FlurryAnalytics.Instance.LogEvent ("[Shangc]Slect");
		PlaySound.Psound.playsound (0);
		sc.gameObject.SetActive (true);
		sc.Doaction (true);
	}
}
