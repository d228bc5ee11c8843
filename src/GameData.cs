/*
 * Seeds and migrates saved progress in PlayerPrefs when the object wakes. With no "Totalcoin" key,
 * init writes defaults and saves them. When the stored "banben" float is missing or differs from
 * 2.17f, later-tier counters are reset, and if "lbanben" is also missing, quedingguan rebuilds the
 * per-tier level counts from the finish counts.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if (!PlayerPrefs.HasKey ("Totalcoin")) {
			init();
			PlayerPrefs.Save();
		}
		// Writing 2.17f first keeps this block from running again while the stored value stays the
		// same.
		if ((!PlayerPrefs.HasKey ("banben"))||(PlayerPrefs.GetFloat("banben")!=2.17f)) {
			PlayerPrefs.SetFloat ("banben", 2.17f);
			if (!PlayerPrefs.HasKey ("lbanben")) {
				PlayerPrefs.SetInt ("Tosc", 0);
				quedingguan();
			}
			if(PlayerPrefs.HasKey("hsales")){
				PlayerPrefs.SetInt("hsales",2);
			}else{
				PlayerPrefs.SetInt("hsales",0);
			}
			PlayerPrefs.SetString("anzhuandate",System.DateTime.Now.ToShortDateString());
			PlayerPrefs.SetInt("Nohins",0);
			PlayerPrefs.SetInt("finishnum4",0);
			PlayerPrefs.SetInt("finishnum5",0);
			PlayerPrefs.SetInt("levelnum4",200);
			PlayerPrefs.SetInt("levelnum5",240);
		}
	}
	/// <summary>
	/// Example: finishnum0 = 55 gives 55/20 = 2, so levelnum0 = (2+1)*20 = 60; fewer than 40
	/// finished keeps 40, and the result is capped at 200.
	/// </summary>
	private void quedingguan(){
		int dingguan=0;
		int a = PlayerPrefs.GetInt("finishnum0");
		dingguan= a * 2;
		a = a / 20;
		if (a < 2) {
			a =40;
		}else{
			a = (a+1)*20;
			if(a>200){
				a=200;
			}
		}
		PlayerPrefs.SetInt("levelnum0",a);
		
		int b = PlayerPrefs.GetInt("finishnum1");
		dingguan += b * 5;
		b = b / 20;
		if (b < 4) {
			b =80;
		}else{
			b = (b+1)*20;
			if(b>200){
				b=200;
			}
		}
		PlayerPrefs.SetInt("levelnum1",b);
		
		int c = PlayerPrefs.GetInt("finishnum2");
		dingguan += c * 9;
		c = c / 30;
		if (c < 4) {
			c =120;
		}else{
			c = (c+1)*30;
			if(c>180){
				c=180;
			}
		}
		PlayerPrefs.SetInt("levelnum2",c);
		
		int d = PlayerPrefs.GetInt("finishnum3");
		dingguan += d * 15;
		d = d / 40;
		if (d < 4) {
			d =160;
		}else{
			d = 200;
		}
		PlayerPrefs.SetInt("levelnum3",d);
		// The weights apply to the original counts, so finishnum0 = 10 and finishnum1 = 2 give
		// 10*2 + 2*5 = 30.
		PlayerPrefs.SetInt ("fen", dingguan);
		if (dingguan > 0) {
			PlayerPrefs.SetFloat("lbanben",2.15f);
		}else{
			PlayerPrefs.SetFloat("lbanben",2.17f);
		}
		// A missing "finishnum200"-style key reads as 0, so the matching "200", "400" or "600" key
		// is deleted in that case too.
		for (int i =1; i<4; i++) {
			int h = 200*i;
			if(PlayerPrefs.GetInt("finishnum"+h.ToString())==0){
				PlayerPrefs.DeleteKey((i*200).ToString());
			}
		}
		
	}
	private void init(){
		PlayerPrefs.SetInt ("0",0);
		PlayerPrefs.SetInt ("Totalcoin", 8);
		PlayerPrefs.SetInt ("Sound", 1);
		PlayerPrefs.SetInt ("finishnum0", 0);
		PlayerPrefs.SetInt ("finishnum1", 0);
		PlayerPrefs.SetInt ("finishnum2", 0);
		PlayerPrefs.SetInt ("finishnum3", 0);
		PlayerPrefs.SetInt ("levelnow",0);
		PlayerPrefs.SetFloat ("Volueme", 0.5f);
	}
}
