/*
 * Fills one page button of the level list from saved progress. On click, it stores its page index
 * and difficulty index in the statics pnum and level before loading GuanScene, where GuanControl
 * and Guanbtn read them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pagebtn : MonoBehaviour {
	public static Sprite yanse;
	public Image neir;
	public Text pagetext;
	public Text prcenttext;
	public Text leveltext; 
	public GameObject suo;
	private int finishnum;
	private int pagenum;
	public static int pnum;
	public static int level;
	private int _level;
	private int _pnum;
	public void set(int num){
		int d;
		_pnum = num;
		int n = 2;
		// Page indices split into tiers starting at 0, 2, 6, 12, 20 and 30. n is the grid side (2
		// to 7), num becomes the page's index within its tier, and pagenum is its level count.
		if (num < 2) {
			finishnum = PlayerPrefs.GetInt("finishnum0");
			pagenum = PlayerPrefs.GetInt ("levelnum0")/2;
		} else if (num < 6) {
			num-=2;
			n = 3;
			finishnum = PlayerPrefs.GetInt("finishnum1");
			pagenum = PlayerPrefs.GetInt ("levelnum1")/4;
		} else if (num < 12) {
			num-=6;
			n = 4;
			finishnum = PlayerPrefs.GetInt("finishnum2");
			pagenum = PlayerPrefs.GetInt ("levelnum2")/6;
		} else if (num < 20) {
			n = 5;
			num-=12;
			finishnum = PlayerPrefs.GetInt("finishnum3");
			pagenum = PlayerPrefs.GetInt ("levelnum3")/8;
		} else if(num<30){
			n=6;
			num-=20;
			finishnum = PlayerPrefs.GetInt("finishnum4");
			pagenum = 20;
		}else{
			n=7;
			num-=30;
			finishnum = PlayerPrefs.GetInt("finishnum5");
			pagenum = 20;
		}
		d = finishnum - pagenum*num;
		_level = n - 2;
		string[] le = {"Easy",
						"Medium",
						"Hard",
						"Expert",
						"Master",
						"Genius"};
		leveltext.text = le [_level] + string.Format (" {0}X{1}  ", n,n);
		bool kt = false;
		// A page with no finished levels opens only in the first tier or when the previous tier is
		// complete. For example, page 2 with finishnum1 = 0 needs finishnum0 to equal levelnum0.
		if (d == 0) {
			if (_level == 0) {
				kt = true;
			} else if (PlayerPrefs.GetInt ("finishnum"+(_level-1).ToString())==PlayerPrefs.GetInt ("levelnum"+(_level-1).ToString())){
				kt = true;
			}
		} else if (d > 0) {
			kt = true;
		}
		if (!kt) {
			leveltext.text +="Levels:"+pagenum;
			suo.SetActive(true);
			prcenttext.gameObject.SetActive(false);
			gameObject.GetComponent<Button> ().interactable = false;
			transform.GetComponent<CanvasGroup> ().alpha = 0.3f;
			
		} else {
			if(d>pagenum){
				d=pagenum;
			}
			prcenttext.text = d.ToString()+"/"+pagenum.ToString();
		}
	}
	public void button(){
		pnum = _pnum;
		level = _level;
		PlaySound.Psound.playsound (0);
		SceneManager.LoadScene ("GuanScene");
	}

}
