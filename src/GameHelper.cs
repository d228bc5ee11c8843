/*
 * Runs a looping hand animation that moves shou through four points and switches the helper's
 * items on as it passes each one, while horizontal mouse swipes slide rect between two pages.
 * Helpbtn places a copy of this object under the shared dialog background, and that copy's Start
 * launches the Actor loop. Update turns each swipe into an indexchange call, which keeps type as
 * the current page index and tweens rect to that page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameHelper : MonoBehaviour {
	public RectTransform shou;
	public helpbtn[] Hbtn;
	public helpxian[] Hsx;
	public Hxuxian hx;
	public GameObject[] btn;
	public GameObject[] Text;
	public Image[] dian;
	public Sprite[] im;
	float sposx;
	float jposx;
	public RectTransform rect;
	/// <summary>
	/// Current page index, kept in 0..1 by indexchange; page 0 sits at x 0 and page 1 at x -800.
	/// </summary>
	int type;
	void Start(){
		StartCoroutine (Actor()) ;
	}
	void OnDisable(){
		Destroy (gameObject);
	}
	void Update(){
		if (Input.GetMouseButtonDown (0)) {
			// Completes any page slide in progress, so its buttons and page dot are set and a new
			// drag starts from that page.
			rect.DOKill (true);
			sposx = Input.mousePosition.x;
		}
		if (Input.GetMouseButtonUp (0)) {
			jposx = Input.mousePosition.x;
			if (jposx == sposx) {
				return;
			}
			// A drag to the right (end x greater than start x) goes back a page, and a drag to the
			// left goes forward.
			if (sposx < jposx) {
				indexchange (-1);
			} else {
				indexchange (1);
			}
		}
	}
	public void Helpbtn(){
		ShareClass.dialogBackground.SetActive (true);
		// The clone, not this object, becomes the visible dialog, and the clone's own Start begins
		// the animation loop.
		Transform ob = Instantiate (transform);
		ob.SetParent(ShareClass.dialogBackground.transform);
		ob.localScale = Vector3.one;
		ob.DOLocalMoveX(-1000,0.3f,false).From();
	}
	public void indexchange(int n){
		// Stepping past either end restores the bound and returns before any tween starts, so a
		// swipe past the first or last page does nothing.
		type += n;
		if (type > 1) {
			type = 1;
			return;
		} else if (type < 0) {
			type = 0;
			return;
		}
		float p;
		float t;
		if (type == 0) {
			btn [1].SetActive (false);
			dian [1].sprite = im [0];
			p = 0;
			// Duration scales with the distance left to travel: from x -800 it is 0.3 s, and from
			// x -400 it is 0.15 s.
			t = -0.3f * rect.anchoredPosition.x / 800;
		} else {
			btn [0].SetActive (false);
			dian [0].sprite = im [0];
			p = -800;
			t = 0.3f * (rect.anchoredPosition.x+800) / 800;
		}
		rect.DOLocalMoveX (p, t, false).OnComplete (() => {
			btn [type].SetActive (true);
			dian [type].sprite = im [1];
		});
	}
	IEnumerator Actor(){
		// All four OnUpdate callbacks capture this one flag; it is set to true before each move,
		// so that move's actions run once, on the first frame the hand passes its threshold.
		bool flag = true;
		yield return new WaitForSeconds(0.3f);
		while (true) {
			shou.gameObject.SetActive (true);
			flag = true;
			shou.DOLocalMoveX (-150, 1, false).OnUpdate (() => {
				var s=(int)shou.anchoredPosition.x;
				if(s>-190){
					if(flag){
						flag=false;
						Hbtn[0].set();
						hx.setPoint(new Vector2(-150,0));
						hx.xiuzhen();
						Text[0].SetActive(true);
					}
				}
			});
			yield return new WaitForSeconds(1);
			flag = true;
			shou.DOLocalMoveX (150, 1, false).OnUpdate (() => {
				var s=(int)shou.anchoredPosition.x;
				if(s>110){
					if(flag){
						flag=false;
						Hbtn[1].set();
						Hsx[0].set();
						hx.setPoint(new Vector2(150,0));
						Text[1].SetActive(true);
					}
				}
				hx.xiuzhen();
			});
			yield return new WaitForSeconds(1);
			flag = true;
			shou.DOLocalMove (new Vector3(0,150), 1, false).OnUpdate (() => {
				var s=(int)shou.anchoredPosition.y;
				if(s>112){
					if(flag){
						flag=false;
						Hbtn[2].set();
						Hsx[1].set();
						hx.setPoint(new Vector2(0,150));
						Text[2].SetActive(true);
					}
				}
				hx.xiuzhen();
			});
			yield return new WaitForSeconds(1);
			flag = true;
			shou.DOLocalMoveY (-150, 0.5f, false).OnUpdate (() => {
				var s=(int)shou.anchoredPosition.y;
				if(s<-110){
					if(flag){
						flag=false;
						Hbtn[3].set();
						Hsx[2].set();
						hx.gameObject.SetActive(false);
						Text[3].SetActive(true);
					}
				}
				hx.xiuzhen();
			});
			yield return new WaitForSeconds(2);
			for(int i=0;i<4;i++){
				Hbtn[i].clear();
				Text[i].SetActive(false);
			}
			for(int i=0;i<3;i++){
				Hsx[i].clear();
			}
			// Puts the hand back at its starting point before the 2 s pause and the next pass of
			// the loop.
			shou.anchoredPosition=new Vector2(-350,0);
			yield return new WaitForSeconds(2);
		}
	}
	public void skip()
	{
		transform.DOLocalMoveX (1000, 0.3f,false).OnComplete(()=>{
			ShareClass.dialogBackground.SetActive(false);
			Destroy(gameObject);
		});
	}
	public void valuechange(Vector2 p){
		Debug.LogError ("change:"+p.x);
	}
}
