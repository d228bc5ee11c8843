/*
 * Runs one word-grid puzzle scene. Letters from ReadPuzzle fill a square grid of blocks, and the
 * player selects blocks to spell a word; a matching word flies its blocks into answer slots while
 * the blocks above fall into the gaps. Start picks the level band and grid size, valueinit lays
 * out the answer slots, and gameinit builds the grid; a mouse release calls panduan, which hands a
 * match to zhengque. When no blocks remain, Success records progress in PlayerPrefs, advances guan
 * and may show an ad, and SuccessAction plays the tree reward before ClearandSet loads the next
 * puzzle into the same blocks and slots. Ablock's static lists and flags are shared state that
 * gameinit and KeyRest reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TORVONO;
using DG.Tweening.Plugins.Options;
using ChartboostSDK;
using DG.Tweening.Core.Easing;

public class GameControl : MonoBehaviour {
    public Shangcheng sc;
	/// <summary>
	/// Absolute puzzle index read from Guanbtn.Gnum; each level band covers 200 of them, so guan -
	/// 200*level is the index inside the band.
	/// </summary>
	private int guan;

	/// <summary>
	/// Side length of the square block grid, set in valueinit to level + 2.
	/// </summary>
	private int linenum;
	public GameObject zhepanl;
	public GameObject spePanl;
	public GameObject schengbtn;
	public GameObject schengbtn1;
	public Transform GamePanel;
	public RectTransform Gameimage;
	public Transform AblockTra;
	public Text xianshiText;//显示的文本

	public Transform ValueImage;

	private Vector3 scale;
	/// <summary>
	/// Answer slots in reading order, one per grid block; slot k holds the k-th letter of the words
	/// joined together.
	/// </summary>
	private ValueObj[] Valueobj;



	private Ablock[] keyobj;//上面组成单词的块也是直接上面的块放进去就可以了


	private string[] word;//单词存储
	/// <summary>
	/// Split from ReadPuzzle.linec; entry i is grid row i, and its chars go left to right into the
	/// columns.
	/// </summary>
	private string[] linec;//每个键盘块上面的字母

	private int level;
	/// <summary>
	/// Side of one grid block in panel units, derived in valueinit so that linenum blocks plus
	/// their 1/20 gaps fill Gsize.
	/// </summary>
	private float size;
	/// <summary>
	/// Side of an answer slot; zhengque shrinks flown blocks by Vsize / size so they fit it.
	/// </summary>
	private float Vsize;
	/// <summary>
	/// Larger of the game image's width and height; the grid is laid out inside this square.
	/// </summary>
	private float Gsize;

	/// <summary>
	/// SuccessAction shows one of these captions, picked at random.
	/// </summary>
	private string[] ConArr= new string[] { "Congratulations!",
		"Good job!" ,
		"Super!" ,
		"Excellent!",
		"Dandy!",
		"Groovy!",
		"Nice one!",
		"Bravo!",
		"Smashing!",
		"Great!"
	};
	/// <summary>
	/// 用来表示复原时的字符串 用','分开
	/// </summary>
	public string[] C_Value;
	public Text titleObj;
	public Text GuanTitleobj;
	public GameObject finishPanl;
	public GameObject SuccessLizi;
	public ParticleSystem successobj;

	/// <summary>
	/// Number of first-time completions between lottery rounds; Start sets it to 30 - 5*level, e.g.
	/// 20 at level 2.
	/// </summary>
	private int choujnum = 30;
	/// <summary>
	/// Slot and block count, (level + 2) squared, e.g. 9 at level 1.
	/// </summary>
	private int Anum;
	/// <summary>
	/// Length of the first word at level 1, kept so ValueReset can skip the relayout when the next
	/// puzzle's first word is as long.
	/// </summary>
	private int l1_num;
	public choujiang chou;
	public bool chouflag = false;

	public RatePanl rate;
	public GameObject GameC;
	public GameObject tishitext;
	public Transform hintM;
	private Vector3 hintMp;
	public Button hintbtn;
	public Transform pg;

    private delegate void DropHandler(Vector2 position);

    /// <summary>
    /// Multicast of every remaining block's Drop handler; zhengque raises it with each removed
    /// block's grid position and then unsubscribes that block, so it becomes null once the grid is
    /// empty.
    /// </summary>
    private event DropHandler Dropevent;
    /// <summary>
    /// Delay between consecutive block pop-ins; Start sets it to 0.2 / (Anum - 1), so all blocks
    /// appear in about 0.2 s plus one step.
    /// </summary>
    private float t_jge = 0.2f;

    private int page;//是第几个分页面
	/// <summary>
	/// Puzzles per page: PlayerPrefs "levelnum"+level divided by that level's page count counl.
	/// </summary>
	private int pagenum;//

	public Text con;
	public Image TreeImage;
	public Text precentnum;
	public Transform shuye;
	public Transform shupanl;
	public Text unlock;
    public Yindao yd;
    /// <summary>
    /// Sibling index given to each solved word's blocks; it grows per word so newer words draw
    /// above older ones.
    /// </summary>
    private int SSIndex = 100;//叶子的顺序
    
	/// <summary>
	/// Points added to "fen" for a first-time completion, indexed by level.
	/// </summary>
	private int[] ltreenum = { 2, 5, 9, 15, 18, 20 };

	private Isstuck ist;
	/// <summary>
	/// Set when Success moves to a new page; SuccessAction then loads LevelPageScene, and OnDestroy
	/// skips saving slot contents.
	/// </summary>
	private bool pagechage;
    
	/// <summary>
	/// Limits the stuck message and its log event to once per attempt; KeyRest clears it.
	/// </summary>
	private bool tishiflag = false;
    /// <summary>
    /// Time the last Chartboost interstitial closed.
    /// </summary>
    public DateTime Gktime;

	/// <summary>
	/// Reads the puzzle and page chosen in the selection scene, sizes the arrays to the grid and
	/// starts building it.
	/// </summary>
	void Start () {
		StartControl.scen = "Game";
		RatePanl.single = rate;
		guan = Guanbtn.Gnum;
		page = Pagebtn.pnum;
		// Loads the puzzle for guan; the word and linec strings that valueinit and gameinit read
		// come from ReadPuzzle after this call.
		ReadPuzzle.readGuan (guan);
		int counl;
		// Bands of 200 puzzles choose level, and counl is that level's page count, e.g. guan 450
		// gives level 2 and 6 pages.
		if (guan < 200) {
			level = 0;
			counl = 2;
		} else if (guan < 400) {
			level = 1;
			counl = 4;
		} else if (guan < 600) {
			level = 2;
			counl = 6;
		} else if (guan < 800) {
			level = 3;
			counl = 8;
		} else if (guan < 1000) {
			level = 4;
			counl = 10;
		} else {
			level = 5;
			counl = 12;
		}
        
		ist = new Isstuck (level);

        pagenum = PlayerPrefs.GetInt("levelnum" + level) / counl;//pagenum 每页有多少关 通过关卡数/有多少个分页面
		titleObj.text = LevelPageControl.pagestr[page];
		// Shows the position inside the page, e.g. guan 215 with pagenum 10 gives (15 % 10) + 1,
		// LEVEL 6.
		GuanTitleobj.text = "LEVEL " + ((guan - 200 * level) % pagenum + 1);

		// Equals linenum squared, since valueinit sets linenum to level + 2.
		Anum = (level + 2) * (level + 2);
		t_jge = 0.2f / (Anum - 1);
		C_Value = new string[Anum];
		Valueobj = new ValueObj[Anum];
		keyobj = new Ablock[Anum];

		// This local shadows the float field size, which valueinit sets afterwards.
		Vector2 size = Gameimage.rect.size;

		Gsize = size.x > size.y ? size.x : size.y;
		// Order matters: valueinit sets linenum, size and word, which gameinit and valueset read.
		// StartCoroutine runs gameinit's setup up to its first yield during this call.
		valueinit ();
		StartCoroutine (gameinit ());
		gameyd ();
		valueset ();
		choujnum = 30 - 5*level;
		SetCallbackChartboost ();

        AD.ad.gam = this;
	}

    /// <summary>
    /// Chartboost's close event is static; OnDestroy removes this handler so a later close does not
    /// call into a destroyed scene.
    /// </summary>
    private void SetCallbackChartboost() {
        Chartboost.didCloseInterstitial += Chartboost_didCloseInterstitial;
    }

    /// <summary>
    /// Decides whether an interstitial comes before the reward screen. Players with "hsales" of 2
    /// or more, guans of 20 and below, and guans 30, 210 and 230 go straight to startsuccess. If
    /// the ad helper has an ad loaded, it is shown. Otherwise the helper reloads and a cached
    /// Chartboost interstitial is shown, and its close callback starts the reward. With nothing
    /// cached, one is cached and the reward starts at once.
    /// </summary>
    public void guangao() {
        if(PlayerPrefs.GetInt("hsales")<2 && guan > 20 && guan != 30 && guan != 210 && guan != 230)
        {
            if (AD.ad.loadflag)
            {
                WaitForAds.Instance.OnShowingFullScreenAd();
                AD.ad.adshow();
            }
            else {
                AD.ad.load();
				if (Chartboost.hasInterstitial(CBLocation.Default))
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
				else {
					Chartboost.cacheInterstitial(CBLocation.Default);
					startsuccess();
				}
            }
        }
        else {
            startsuccess();
        }
    }

    /// <summary>
    /// Reached through the Chartboost close event; stamps Gktime and starts the reward screen.
    /// </summary>
    private void Chartboost_didCloseInterstitial(CBLocation obj) {
        FlurryAnalytics.Instance.LogEvent("[Ads][Chartboost]YOUR_CHARTBOOST_APP_ID,YOUR_CHARTBOOST_APP_SIGNATURE");
        Gktime = DateTime.Now;
        startsuccess();
    }

    /// <summary>
    /// Shows the tutorial overlay once, to new players only: anyone with a first-band completion,
    /// or with the "yingd" key set, is skipped.
    /// </summary>
    private void gameyd() {

        if (PlayerPrefs.GetInt("finishnum0") > 0)//证明玩的旧用户
        {
            return;
        }

        if (!PlayerPrefs.HasKey("yingd")) {
            zhepanl.SetActive(true);
            yd.zheplane = zhepanl;
            yd.sydao();
        }

    }
    /// <summary>
    /// Help button: logs the event and opens the same tutorial regardless of progress.
    /// </summary>
    public void ydbtn() {
        FlurryAnalytics.Instance.LogEvent("[Game]help");
        zhepanl.SetActive(true);
        yd.zheplane = zhepanl;
        yd.sydao();
    }

    // Update is called once per frame
    void Update () {

        if (Input.GetKeyDown(KeyCode.Escape)) {
            Back();
        }
        // Shows schengbtn again whenever spePanl is hidden.
        if (!spePanl.activeSelf) {
            if (!schengbtn.activeSelf) {
                schengbtn.SetActive(true);
            }
        }
        // Ablock.pressflag tracks whether the primary button is held.
        if (Input.GetMouseButtonDown(0)) {
            Ablock.pressflag = true;
        }
        if (Input.GetMouseButtonUp(0)) {
            Ablock.pressflag = false;
            // A release checks the current selection, but only after the grid has been built.
            if (initFinish) {
                panduan();
            }
        }
	}

	/// <summary>
	///快速初始化一个值 
	/// </summary>
	private void valueinit(){
		// Creates one answer slot per block, in rows whose skipped indices leave the gaps between
		// words. Each branch creates linenum squared slots, e.g. level 2 makes 10 on the top row
		// (index 5 skipped) and 6 below. Positions are fixed per level, and at levels 4 and 5 the
		// layout also depends on guan.
		float x=0;
		float y=0;
		valuenum = 0;
		word = ReadPuzzle.word.Split (',');
		if (level == 0) {
			linenum = 2;
			y = 104.5f;
			// Four 70-unit slots at 100-unit spacing, x = -150, -50, 50, 150.
			for (int i = 0; i < 4; i++) {
				x = -150 + i * 100;
				Vsize = 70;
				ValueCreat(new Vector2 (x, y),70);
			}

		} else if (level == 1) {
			linenum = 3;
			Vsize = 60;
			int len = word [0].Length;
			l1_num = len;
			y = 142f;
			for (int i = 0; i < len; i++) {
				// Centres the row: for a 4-letter word, x runs -105, -35, 35, 105.
				x = 70 * i - (len * 35 - 35);
				ValueCreat (new Vector2 (x, y),60);
			}
			len = word [1].Length;
			y = 67;
			for (int i = 0; i < len; i++) {
				x = 70 * i - (len * 35 - 35);
				ValueCreat (new Vector2 (x, y),60);
			}
		} else if (level == 2) {
			linenum = 4;
			Vsize = 60;
			y = 142f;
			for (int i = 0; i < 11; i++) {
				x = -330 + i * 66;
				if(i==5){
					continue;
				}
				ValueCreat (new Vector2 (x, y),60);
			}
			y = 67;
			for (int i = 0; i < 6; i++) {
				x = -165 + i * 66;
				ValueCreat (new Vector2 (x, y),60);
			}
		} else if (level == 3) {
			linenum = 5;
			Vsize = 50;
			y = 142f;
			for (int i = 0; i < 14; i++) {
				x = -357.5f + i * 55;
				if (i == 3 || i == 8) {
					continue;
				}
				ValueCreat (new Vector2 (x, y),50);
			}
			y = 67;
			for (int i = 0; i < 14; i++) {
				x = -357.5f + i * 55;
				if(i==6){
					continue;
				}
				ValueCreat (new Vector2 (x, y),50);
			}           
		} else if (level == 4) {
			linenum = 6;
			Vsize = 50;
			y = 180f;
			// Below 910 the top row skips indices 3 and 8; from 910 on it skips 4 and 5.
			if(guan<910){
				for (int i = 0; i < 14; i++) {
					x = -357.5f + i * 55;
					if (i == 3 || i == 8) {
						continue;
					}
					ValueCreat (new Vector2 (x, y),50);
				}  
			}
			else{
				for (int i = 0; i < 14; i++) {
					x = -357.5f + i * 55;
					if (i == 4 || i == 5) {
						continue;
					}
					ValueCreat (new Vector2 (x, y),50);
				}  
			}



			y = 120f;
			for (int i = 0; i < 14; i++) {
				x = -357.5f + i * 55;
				if(i ==5 || i==6){
					continue;
				}
				ValueCreat (new Vector2 (x, y),50);
			} 
			y = 60f;
			if (guan < 910) {
				// The bottom row's two-slot gap sits at 6 and 7 below guan 900 and at 4 and 5 from
				// 900 to 909; from 910 on it is 12 slots with no gap.
				int kong = 4;
				if(guan < 900){
					kong = 6;
				}
				for (int i = 0; i < 14; i++) {
					x = -357.5f + i * 55;
					if(i ==kong ||i == kong + 1){
						continue;
					}
					ValueCreat (new Vector2 (x, y),50);
				}    
			} else {
				for (int i = 0; i < 12; i++) {
					x = -302.5f + i * 55;
					ValueCreat (new Vector2 (x, y),50);
				}    
			}

		} else {
			linenum = 7;
			Vsize = 40;
            y = 170;
            x = 0;
			// Top-row gaps change at guan 1100 and 1200.
			if (guan < 1100) {
                for (int i = 0; i < 18; i++) {
                    x = -374 + i * 44;
                    if (i == 4|| i == 11) {
                        continue;
                    }
                    ValueCreat(new Vector2(x, y), 40);
                }
            } else if (guan < 1200) {
                for (int i = 0; i < 18; i++) {
                    x = -374 + i * 44;
                    if (i == 4 || i == 10)
                    {
                        continue;
                    }
                    ValueCreat(new Vector2(x, y), 40);
                }
            } else {
                for (int i = 0; i < 18; i++) {
                    x = -374 + i * 44;
                    if (i == 7 || i == 8)
                    {
                        continue;
                    }
                    ValueCreat(new Vector2(x, y), 40);
                }
            }

            y = 120f;
            for (int i = 0; i < 18; i++) {
                x = -374 + i * 44;
                if (i == 8 || i == 9)
                {
                    continue;
                }
                ValueCreat(new Vector2(x, y), 40);
            }

            y = 70f;
            // The bottom row skips one index: 8 below 1050, 7 below 1100, 6 below 1200, otherwise
            // 5.
            int kong = 5;
            if(guan < 1050)
            {
                kong = 8;
            }else if (guan < 1100)
            {
                kong = 7;
            }
            else if (guan < 1200) {
                kong = 6;
            }
            for (int i = 0; i < 18; i++) {
                x = -374 + i * 44;
                if (i == kong)
                {
                    continue;
                }
                ValueCreat(new Vector2(x, y), 40);
            }
        }
		// Solves linenum*size + (linenum-1)*size/20 = Gsize, so the blocks and their gaps fill the
		// panel; e.g. Gsize 410 and linenum 2 give size 200.
		size = Gsize * 20 / (21 * linenum - 1);
	}
	/// <summary>
	/// Next free index in Valueobj while valueinit creates slots.
	/// </summary>
	private int valuenum;
	/// <summary>
	/// Instantiates a slot under GamePanel with the given anchored position and size, and stores it
	/// at valuenum; Valueobj must already be sized to Anum.
	/// </summary>
	private void ValueCreat(Vector2 _position,float _size){
		Transform val = Instantiate (ValueImage);
		val.SetParent (GamePanel);
		val.localScale = Vector3.one;
		ValueObj obj = val.GetComponent<ValueObj> ();
		obj.Rt.anchoredPosition = _position;
		obj.Rt.sizeDelta = new Vector2 (_size, _size);
		Valueobj [valuenum] = obj;
		valuenum++;
	}
	/// <summary>
	/// Level 1 only: moves the existing slots, creating none, into two centred rows that fit the
	/// new first and second words, with the same spacing as valueinit. When the first word's length
	/// is unchanged, the layout is kept.
	/// </summary>
	private void ValueReset(){
		word = ReadPuzzle.word.Split (',');
		int len = word [0].Length;
		if (len == l1_num) {//这个是等于第一行的单词长度
			return;
		}
	
		//大于了 开始部分会变
		l1_num = len;
		float x = 0;
		float y = 0;
		int _num = 0;
		y = 142f;
		for (int i = 0; i < len; i++) {
			x = 70 * i - (len * 35 - 35);
			ValueObj val = Valueobj [_num];
			val.Rt.anchoredPosition = new Vector2 (x, y);
			_num++;
		}
		len = word [1].Length;
		y = 67;
		for (int i = 0; i < len; i++) {
			x = 70 * i - (len * 35 - 35);
			ValueObj val = Valueobj [_num];
			val.Rt.anchoredPosition = new Vector2 (x, y);
			_num++;
		}
	}

	/// <summary>
	/// Re-lays the slots for guans 910 and 1050, where valueinit's layout switches inside a band,
	/// so the scene can continue into them without recreating slots. Slots are placed in order from
	/// index 0.
	/// </summary>
	private void ValuerGuan(int guan) {
		float x = 0;
		float y = 0;
		int _num = 0;
		if (guan == 910) {
			y = 180f;
			for (int i = 0; i < 14; i++)
			{
				x = -357.5f + i * 55;
				if (i == 4 || i == 5)
				{
					continue;
				}
				ValueObj val = Valueobj[_num];
				val.Rt.anchoredPosition = new Vector2(x, y);
				_num++;
			}
			y = 120f;
			for (int i = 0; i < 14; i++) {
				x = -357.5f + i * 55;
				if (i == 5 || i == 6) {
					continue;
				}
				ValueObj val = Valueobj[_num];
				val.Rt.anchoredPosition = new Vector2(x, y);
				_num++;
			}
			y = 60f;
			for (int i = 0; i < 12; i++) {
				x = -302.5f + i * 55;
				ValueObj val = Valueobj[_num];
				val.Rt.anchoredPosition = new Vector2(x, y);
				_num++;
			}
		}
		else {
			y = 170f;
			for (int i = 0; i < 18; i++) {
				x = -374f + i * 44;
				if (i == 4 || i == 11) {
					continue;
				}
				ValueObj val = Valueobj[_num];
				val.Rt.anchoredPosition = new Vector2(x, y);
				_num++;
			}
			y = 120f;
			for (int i = 0; i < 18; i++)
			{
				x = -374f + i * 44;
				if (i == 8 || i == 9)
				{
					continue;
				}
				ValueObj val = Valueobj[_num];
				val.Rt.anchoredPosition = new Vector2(x, y);
				_num++;
			}
			y = 70f;
			for (int i = 0; i < 14; i++)
			{
				x = -374f + i * 44;
				if (i == 7)
				{
					continue;
				}
				ValueObj val = Valueobj[_num];
				val.Rt.anchoredPosition = new Vector2(x, y);
				_num++;
			}
		}
	}
    /// <summary>
    /// False while blocks are being built, or while a finished grid waits for Success; Update,
    /// Back, Hint and Reatset ignore input until it is true.
    /// </summary>
    private bool initFinish = false;
	/// <summary>
	/// Builds the grid. It resets Ablock's static state and the drop event, then creates linenum ×
	/// linenum blocks row by row, each popping from scale 0 to 1 with t_jge between them. linec row
	/// i supplies the letters, position holds (column, row), and keyobj is filled row-major. Only
	/// after the last block does it show the selection text, log the play, and set initFinish and
	/// Ablock.startflag.
	/// </summary>
	IEnumerator gameinit(){
        Ablock.startflag = false;
		ist.init ();
		Dropevent = null;
		Ablock.AblocKs.Clear ();
		linec = ReadPuzzle.linec.Split (',');

        Ablock.pressflag = false;
        float x = 0;//x坐标			
		float y = 0;//y坐标
		for (int i = 0; i < linenum; i++) {//创建块
            // Row i sits i block heights plus i gaps of size/20 below the top, measured to the
            // block centre.
            y = -0.5f * size - i / 20f * size - i * size;//每行都要重新求y坐标
            char[] value = linec[i].ToCharArray();
            for (int j = 0; j < linenum; j++) {
                // Same spacing across, shifted by half of Gsize so the grid is centred; with size
                // 200 and Gsize 410, the columns land at -105 and 105.
                x = 0.5f * size + j * size - 0.5f * Gsize + j / 20f * size;
                Transform binTra = Instantiate(AblockTra);
                Ablock Ab = binTra.GetComponent<Ablock>();
                binTra.SetParent(GamePanel);
                Ab.Rt.anchoredPosition = new Vector2(x, y);
                Ab.Rt.sizeDelta = new Vector2(size, size);
                Ab.Rt.localScale = Vector3.zero;
                Ab.position = new Vector2(j, i);
                Ab.setValue(value[j]);
                // The collider box is 70% of the block's side.
                Ab.B2d.size = new Vector2(0.7f * size, 0.7f * size);
                keyobj[i * linenum + j] = Ab;
                Dropevent += Ab.Drop;
                Ab.transform.DOScale(Vector3.one, 0.2f);
                yield return new WaitForSeconds(t_jge);
            }
        }
        genxingText();
        logLevelPlayed();
        initFinish = true;
		Ablock.startflag = true;
    }

    private void logLevelPlayed() {
        FlurryAnalytics.Instance.LogEventWithParameters("[Game]Played",getLogLevelDictionary());
    }

    private Dictionary<string, string> getLogLevelDictionary() {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("level", guan.ToString());
        return parameters;
    }

    /// <summary>
    /// 复原方法
    /// </summary>
    private void KeyRest(){
		// Restores the current puzzle into the existing blocks instead of creating new ones. Each
		// block is hidden, put back at its start cell with its letter, and re-subscribed to
		// Dropevent, then DoRest shows the blocks one by one. A DoRest still running from an
		// earlier reset is stopped first; it was started by name, so stopping by name matches it.
		Ablock.startflag = false;
		StopCoroutine ("DoRest");
		tishiflag = false;//重置提示
		ist.init ();
		Dropevent = null;//重置事件
		Ablock.AblocKs.Clear ();
		linec = ReadPuzzle.linec.Split (',');
		for (int i = 0; i < linenum; i++) {
			float y = -0.5f * size - i / 20f * size - i * size;
			char[] Values = linec [i].ToCharArray ();
			for (int j = 0; j < linenum; j++) {
				float x = 0.5f * size + j * size - 0.5f * Gsize + j / 20f * size;
				Ablock Ab = keyobj [j + i * linenum];
				Ab.B2d.size = new Vector2 (0.6f*size, 0.6f*size);
				Ab.Rt.anchoredPosition = new Vector2 (x, y);
				Ab.Rt.sizeDelta = new Vector2 (size, size);
				Ab.Rt.localScale = Vector3.zero;
				Ab.gameObject.SetActive (false);
				Ab.position = new Vector2 (j, i);
				Ab.setValue (Values [j]);
                Ab.finish = false;
				Dropevent += Ab.Drop;
			}
		}
        genxingText();
        logLevelPlayed();
        // initFinish is set now, while DoRest is still revealing blocks; Ablock.startflag waits
        // for DoRest to finish.
        initFinish = true;
		StartCoroutine ("DoRest");

	}
	/// <summary>
	/// Reveals blocks in keyobj order at gameinit's t_jge pace, then enables block input.
	/// </summary>
	private IEnumerator DoRest(){
		for (int i = 0; i < linenum * linenum; i++) {
			Ablock Ab = keyobj [i];
			Ab.gameObject.SetActive (true);
			Ab.transform.DOScale (Vector3.one, 0.2f);
			yield return new WaitForSeconds (t_jge);
		} 
		Ablock.startflag = true;
	}
	private string Textstr;
	/// <summary>
	/// Rebuilds Textstr from the selected blocks in selection order and shows it. While the overlay
	/// zhepanl is active nothing changes, so panduan keeps comparing the last string built.
	/// </summary>
	public void genxingText(){
        if (zhepanl.activeSelf){
            return;
        }
		Textstr = string.Empty;
		for (int i = 0; i < Ablock.AblocKs.Count; i++) {
			Textstr += Ablock.AblocKs [i].value.ToString();
		}
		xianshiText.text = Textstr;
	}
	/// <summary>
	/// Compares the selection with each word. On a match, num is the word's first slot, the summed
	/// lengths of the earlier words; e.g. words CAT,DOGS matching DOGS gives 3, while at level 0
	/// num stays 0. On a miss, each selected block shakes ±5° twice (0.2 s, covered by next = now +
	/// 0.21), gets its image and Dropnum reset, and the selection is cleared.
	/// </summary>
	private void panduan(){
		bool flag = false;
		int num = 0;
		// Hides the stuck message on every release.
		tishitext.SetActive (false);
		for (int i = 0; i < word.Length; i++) {
			string item = word [i];
			if (item == Textstr) {
				flag = true;
				ist.zqW (i);
				zhengque (num);
				break;
			}
			if (level != 0) {
				num += item.Length;
			}
		
		}

		if (!flag) {
			for (int i = 0; i < Ablock.AblocKs.Count; i++) {
				Ablock.AblocKs [i].SetImage (0);
				Ablock.AblocKs [i].Dropnum = 0;
				Sequence se = DOTween.Sequence ();
				Ablock Ab = Ablock.AblocKs[i];
				Ab.next = Time.time + 0.21f;
				se.Append (Ab.transform.DORotate (new Vector3 (0, 0, -5), 0.05f));
				se.Append (Ab.transform.DORotate (new Vector3 (0, 0, 5), 0.05f));
				se.SetLoops (2, LoopType.Yoyo).OnComplete (delegate () {
				    Ab.transform.DORotate (Vector3.zero, 0.01f);
				});
 
			}
			///不对你需要做什么
			Ablock.AblocKs.Clear ();
			genxingText ();
		}
	}

	/// <summary>
	/// Loads the puzzle for the already advanced guan into the existing scene: it re-lays the slots
	/// where the layout can differ, resets the blocks and refills the slot text. word is split
	/// again so that valueset sees the new puzzle's words.
	/// </summary>
	public void ClearandSet(){
		ReadPuzzle.readGuan (guan);
		if (level == 1) {
			ValueReset ();
		}
		if (guan == 910 || guan == 1050) {
			ValuerGuan (guan);
		}
		KeyRest ();
		word = ReadPuzzle.word.Split (',');
		valueset ();
	}

	/// <summary>
	/// At the frontier puzzle, where the band index equals "finishnum"+level, slots get the text
	/// OnDestroy saved under "levelbeif"+level, or a single space each; the saved string must split
	/// into at least as many parts as there are slots. Any other puzzle is already completed, so
	/// its slots are filled with the answer letters in word order, stopping at the last slot.
	/// C_Value mirrors every slot, and a space in it marks a blank for Hint.
	/// </summary>
	private void valueset(){
            if (guan - level*200 == PlayerPrefs.GetInt("finishnum" + level))//判断是否是在游戏过程中按home键或者锁屏
                {
                if (PlayerPrefs.HasKey("levelbeif" + level))
                {
                    string _gaiC = PlayerPrefs.GetString("levelbeif" + level);
                    string[] _gaicArr = _gaiC.Split(',');
                    for (int i = 0; i < Valueobj.Length; i++)
                    {
                        Valueobj[i].text.text = _gaicArr[i];
                        C_Value[i] = _gaicArr[i];
                    }
                }
                else
                {
                    for (int i = 0; i < Valueobj.Length; i++)
                    {
                        Valueobj[i].text.text = " ";
                        C_Value[i] = " ";
                    }
                }
            }
            else {
                int count = 0;
                for (int i = 0; i < word.Length; i++)
                {
                    char[] value = word[i].ToCharArray();
                    for (int j = 0; j < value.Length; j++)
                    {
                        Valueobj[count].text.text = value[j].ToString();
                        C_Value[count] = value[j].ToString();
                        count++;
                        if (count == C_Value.Length)
                        {
                            return;
                        }
                    }
                }
            }

	}


	/// <summary>
	/// Restart button: resets the blocks and writes C_Value back into the slots, so letters
	/// recorded by earlier correct words or hints stay shown.
	/// </summary>
	public void Reatset(){
        if (!initFinish)
        {
            return;
        }
        PlaySound.Psound.playsound(0);
        KeyRest();
        for(int i = 0; i < C_Value.Length; i++) {
            Valueobj[i].text.text = C_Value[i];
        }
    }
    /// <summary>
    /// Points this completion adds: ltreenum[level] the first time and 0 on a replay. SuccessAction
    /// animates one leaf and one counter step per point.
    /// </summary>
    private int addnum;
    /// <summary>
    /// Score read from "fen" before this completion's points; SuccessAction counts it up on screen.
    /// </summary>
    private int fen;
    /// <summary>
    /// Handles a matched word whose first slot is num. Each selected block i flies to slot num + i,
    /// scales by Vsize / size (0.3 for Vsize 60 with size 200), and writes its letter to C_Value.
    /// Raising Dropevent passes the removed cell to every still-subscribed block's Drop before that
    /// block leaves the event. The blocks then listed in Ablock.Drops slide down by their Dropnum
    /// rows.
    /// </summary>
    private void zhengque(int num){
		SSIndex++;//叶子在进行排序变换
		Ablock.m_sflag = true;
		List<int> usedKeys = new List<int> ();
		for (int i = 0; i < Ablock.AblocKs.Count; i++) {
			Vector3 Vecpoint = Valueobj [num + i].Rt.position;
			Ablock ab = Ablock.AblocKs [i];
			ab.SetImage (0);
            ab.transform.SetSiblingIndex(SSIndex);//改变顺序
            ab.transform.DOMove (Vecpoint, 0.5f);
			ab.transform.DOScale (new Vector3(Vsize / size, Vsize / size, 0), 0.5f);
			ab.kaisLiz ();
			// Grid key of the used cell, column + row*linenum, the same indexing keyobj uses;
			// ist.panduan receives these keys.
			usedKeys.Add (((int)ab.position.x + (int)ab.position.y*linenum));
			C_Value [num + i] =  ab.value.ToString ();
			Dropevent (ab.position);
			Dropevent -= ab.Drop;
			ab.Dropnum = 0;
		}
			
		Ablock.AblocKs.Clear ();//清楚成功的块
		genxingText ();
		if (Ablock.Drops.Count > 0) {
			for (int i = 0; i < Ablock.Drops.Count; i++) {
				Ablock _ab = Ablock.Drops [i];
				// One row is a block plus its 1/20 gap, 1.05*size; e.g. Dropnum 2 with size 200
				// moves the block down 420.
				_ab.transform.DOLocalMoveY (-_ab.Dropnum * (1.05f * size), 0.5f).SetRelative ();
				_ab.Dropend ();			
			}
			Ablock.Drops.Clear ();
		}


        // No subscribers left means every block is placed: input is blocked, and Success runs
        // after 1 s so the flights can finish.
        if (Dropevent == null) {
            initFinish = false;
            Invoke("Success",1);

        } else if (guan > 199 && !tishiflag) {
			bool sy = ist.panduan (usedKeys);
			if (!sy) {
				tishitext.SetActive (true);
                FlurryAnalytics.Instance.LogEventWithParameters("[Game]Stuck", getLogLevelDictionary());
                tishiflag = true;

            }

		}
	}


	/// <summary>
	/// Records the win and picks the next puzzle. Only a first completion of the frontier puzzle
	/// bumps "finishnum"+level, deletes the saved slots, adds points and can set chouflag, e.g. on
	/// the 30th completion at level 0. The next guan starts a new page when guan + 1 is a multiple
	/// of pagenum. After pages 2, 6, 12 and 20, the running totals of the page counts 2, 4, 6 and
	/// 8, it jumps to the start of the next band and level. guangao then leads to an ad or the
	/// reward screen.
	/// </summary>
	private void Success(){
        FlurryAnalytics.Instance.LogEventWithParameters("[Game]Win", getLogLevelDictionary());
        int fin = guan - level * 200;
        int _num = PlayerPrefs.GetInt("finishnum" + level);
        fen = PlayerPrefs.GetInt ("fen");
        if (fin == _num) {
			RtUtil.level = guan;
            _num++;
            if (_num % choujnum == 0) {
                chouflag = true;
            }

            PlayerPrefs.SetInt("finishnum" + level, _num);
            PlayerPrefs.DeleteKey("levelbeif"+level);//胜利后清空上一局的记录
			addnum = ltreenum [level];
			PlayerPrefs.SetInt ("fen",fen + addnum);

		} else {
			addnum = 0;
		}
		int _guan = guan+1;
		if (_guan % pagenum == 0) {//能整除说明这是最后一个循序了
			page++;
			pagechage = true;
			if (page == 2 || page == 6 || page == 12 || page == 20) {
				_guan = (level + 1) * 200;
				level++;
			}
		}
		guan = _guan;
		GuanTitleobj.text = "LEVEL " + ((guan - 200 * level) % pagenum + 1);

        guangao();
	}

	/// <summary>
	/// Works only after init: saves the page for the selection scene and loads GuanScene; Escape in
	/// Update also routes here.
	/// </summary>
	public void Back(){
        if (initFinish) {
            PlaySound.Psound.playsound(0);
            Pagebtn.pnum = page;
            StartControl.scen = "Slect";
            SceneManager.LoadScene("GuanScene");
        }
	}
	/// <summary>
	/// With coins, reveals the first blank slot, the first " " in C_Value; if no slot is blank,
	/// nothing happens and no coin is spent. With no coins, it opens the shop instead.
	/// </summary>
	public void Hint(){

        if (!initFinish) {
            return;
        }
        PlaySound.Psound.playsound(0);
        if (PlayerPrefs.GetInt ("Totalcoin") > 0) {
			int num = -1;
			for (int i = 0; i < Anum; i++) {
			    if(C_Value[i] == " ") {
				    num = i;
					break;
				}
			    
			}
            if (num != -1) {
                StartCoroutine(hintmove(num));
            }            
		}
		else {
			sc.gameObject.SetActive(true);
			sc.Doaction(true);
		}
	}

	/// <summary>
	/// Writes the answer letter into slot n at once, still invisible, and updates C_Value so that
	/// another Hint picks the next blank, then charges one coin. Slot n's letter is char n of the
	/// words joined together, the same order valueset uses.
	/// </summary>
	IEnumerator hintmove(int n){
        Valueobj[n].text.color = new Color(1f, 1f, 1f, 0f);
        string text = string.Join (string.Empty, word);
		char[] _ch = text.ToCharArray ();
		Valueobj [n].text.text = _ch [n].ToString ();
        C_Value[n] = _ch[n].ToString();
        jinbi.single.Setcoin (-1);
        FlurryAnalytics.Instance.LogEventWithParameters("[Game]Hint",getLogLevelDictionary());
        Transform hm = Instantiate (hintM);
		hm.parent = hintbtn.transform;
		hm.localScale = Vector2.one;
		hm.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		hintMp = hm.position;
		Vector3 midp = hintMp;
		Vector3 Vp = Valueobj [n].transform.position;
		midp.y = Vp.y;
		float time = 0;
		// The marker follows a quadratic Bézier from the hint button through (button x, slot y) to
		// the slot; time grows by twice deltaTime, so the flight takes 0.5 s.
		while (true) {
			time += Time.deltaTime *2;
			if (time > 1) {			
				time = 1;
			}		
			Vector3 pos1 = Vector3.Lerp (hintMp, midp, time);
			Vector3 pos2 = Vector3.Lerp (midp, Vp, time);
			Vector3 pos = Vector3.Lerp (pos1, pos2, time);
			hm.position = pos;
			yield return null;
			// At the end the marker is destroyed, the letter fades in over 0.6 s, and pg plays at
			// the slot for that time.
			if (time == 1) {
				Destroy (hm.gameObject);
				Valueobj [n].text.DOFade(1, 0.6f);
				Transform pgv = Instantiate (pg);
				pgv.parent = Valueobj [n].transform;
				pgv.position = Vp;
				pgv.localScale = Vector2.one;
				yield return new WaitForSeconds (0.6f);
				Destroy (pgv.gameObject);
				yield break;
			}

		}

	}
	/// <summary>
	/// Opens the shop for this guan and logs whether it came from the add button; this method only
	/// ever sets sc.addflag to true.
	/// </summary>
	public void shangcbtn(bool add){
		Dictionary<string,string> parameters = getLogLevelDictionary ();
		parameters.Add ("add",(add ? 1 : 0).ToString());
		if (add) {
			sc.addflag = add;
		}
		FlurryAnalytics.Instance.LogEventWithParameters ("[Shangc]Game", parameters);
		sc.guan = guan;
		sc.gameObject.SetActive(true);
		sc.Doaction(true);
	}
	/// <summary>
	/// Entry to the reward screen, called from guangao or from the Chartboost callback.
	/// </summary>
	public void startsuccess(){
		StartCoroutine (SuccessAction ());
	}
	/// <summary>
	/// Reward screen: a caption pops, the tree panel slides in with the sprite for the current
	/// score stage, addnum leaves fly into the tree, and the counter climbs from fen by one per
	/// point. When the score passes the stage's upper bound, the tree swaps to the next sprite. A
	/// page change ends in LevelPageScene; otherwise the panels close and successNext continues.
	/// </summary>
	IEnumerator SuccessAction(){
		finishPanl.SetActive (true);
		GameC.SetActive (false);
		int num = UnityEngine.Random.Range (0, ConArr.Length);
		con.text = ConArr [num];
		con.transform.DOScale (new Vector3 (1.1f,1.1f,1), 0.5f);
		yield return new WaitForSeconds (0.5f);
		con.transform.DOScale (Vector3.one, 0.1f);
		PlaySound.Psound.playsound (3);
		yield return new WaitForSeconds (0.1f);
		int num1 = 0;
		int su;
		
		// su is the tree stage and num1 its last score, e.g. fen 250 gives stage 3, up to 299; at
		// 0 the bound stays 0, so any point grows the tree.
		if (fen == 0) {
			su = 1;
		} else if (fen < 60) {
			num1 = 59;
			su = 2;
		} else if (fen < 300) {
			num1 = 299;
			su = 3;
		} else if (fen < 900) {
			num1 = 899;
			su = 4;
		} else if (fen < 2500) {
			num1 = 2499;
			su = 5;
		} else if (fen < 4500) {
			num1 = 4499;
			su = 6;
		} else if (fen < 7000) {
			num1 = 6999;
			su = 7;
		} else if (fen < 10000) {
			num1 = 9999;
			su = 8;
		} else {
			num1 = 10000000;
			su = 9;
		}

        

        shupanl.gameObject.SetActive (true);
		TreeImage.sprite = Resources.Load<Sprite> ("new/shu" + su);
		precentnum.text = fen.ToString();
		shupanl.DOLocalMoveY (-1000, 0.5f).From ();
		yield return new WaitForSeconds (0.5f);
		successobj.Play ();
		yield return new WaitForSeconds (0.5f);
		// Gap between leaves so that all of them start within 0.3 s, e.g. 0.075 s for 5 leaves; on
		// a replay addnum is 0 and neither loop runs.
		float _jt = 0.3f / (addnum - 1);
		int b = UnityEngine.Random.Range (0, 360);
		for (int i = 0; i < addnum; i++) {		
			// Each leaf starts 1000 units from (0, 123) at angle b degrees and flies to (0, 130).
			float _y = (float)Math.Sin (b / 180f * Math.PI) * 1000 + 123f;//垂直坐标=y坐标*体长
			float _x = (float)Math.Cos (b / 180f * Math.PI) * 1000;//水平坐标=x坐标*体长+横坐标
			Transform sy = Instantiate (shuye);
			sy.SetParent (finishPanl.transform);
			sy.SetAsFirstSibling ();
			sy.localScale = Vector2.one;
			sy.GetComponent<RectTransform> ().anchoredPosition = new Vector2(_x, _y);
			Destroy (sy.gameObject, 0.5f);
			sy.DOLocalMove (new Vector3 (0, 130f, 0), 0.5f);
			// At the middle leaf and the last leaf, the tree squashes and stretches, delayed 0.5 s
			// to match the leaf's arrival.
			if (i == addnum / 2 || i == addnum - 1) {
				TreeImage.transform.DOScale (new Vector3(1.1f,0.95f,1), 0.1f).SetDelay(0.5f);
				TreeImage.transform.DOScale (new Vector3(0.95f,1.1f,1), 0.1f).SetDelay(0.6f);
				TreeImage.transform.DOScale (Vector3.one, 0.05f).SetDelay(0.7f);
			}
			yield return new WaitForSeconds (_jt);
			// Adding 45 to 314 degrees keeps consecutive leaves from starting at the same angle.
			b += UnityEngine.Random.Range (45, 315);
		}
		yield return new WaitForSeconds (1);
		float _ft = 0.4f / addnum;
		for (int i = 0; i < addnum; i++) {
			fen++;
			precentnum.text = fen.ToString ();
			yield return new WaitForSeconds (_ft);
		}
		if (fen > num1) {
			SuccessLizi.SetActive (true);
			TreeImage.DOFade (0, 1);
			yield return new WaitForSeconds (1);
			TreeImage.sprite = Resources.Load<Sprite> ("new/shu" + (su + 1));
			TreeImage.transform.DOScale (Vector3.zero, 1.5f).From ();
			TreeImage.DOFade (1, 1.5f);
			yield return new WaitForSeconds (1.5f);
			SuccessLizi.SetActive (false);
		}
		if (pagechage) {
			// The unlock caption appears only when the new guan is the frontier of its band.
			if (guan - 200 * level == PlayerPrefs.GetInt ("finishnum" + level)) {
				unlock.gameObject.SetActive (true);
				unlock.transform.DOLocalMoveX (-1000, 0.5f).From ();
				unlock.text = LevelPageControl.pagestr [page] + " unit unlocked!";
				yield return new WaitForSeconds (1);
			}
			yield return new WaitForSeconds (2);
			SceneManager.LoadScene ("LevelPageScene");
		}
		yield return new WaitForSeconds (1);
		SuccessLizi.SetActive (false);
		shupanl.gameObject.SetActive (false);
		GameC.SetActive (true);
		finishPanl.SetActive (false);
		con.transform.localScale = Vector2.zero;

		successNext ();
	}
	/// <summary>
	/// When a lottery is due, shows it over the overlay and does not load the next puzzle here;
	/// otherwise it loads the next puzzle and calls RtUtil.popupDialog.
	/// </summary>
	private void successNext(){
		if (chouflag) {
			chou.gameObject.SetActive (true);
			zhepanl.SetActive (true);//开
			chou.Doaction (true, 0);
			chouflag = false;
		} else {
			ClearandSet ();
            RtUtil.popupDialog();
        }
	}

	/// <summary>
	/// Leaving mid-puzzle on the frontier saves C_Value joined by commas under "levelbeif"+level,
	/// which valueset restores; nothing is saved after a page change.
	/// </summary>
	void OnDestroy(){
		if (guan - level * 200 == PlayerPrefs.GetInt ("finishnum" + level) && !pagechage) {//判断最后一关是否
			string _num=string.Join (",", C_Value);
            PlayerPrefs.SetString("levelbeif" + level, _num);
		}
        Chartboost.didCloseInterstitial -= Chartboost_didCloseInterstitial;
    }

	}
