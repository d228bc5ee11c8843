/*
 * Runs one level of a word-connect puzzle scene: it loads the level, builds the letter wheel and
 * board, checks each dragged word, and pays out hints, bonuses and rewards. Start calls initGame,
 * which reads the level, restores any saved progress and sets up the optional helpers (letter
 * counts, fill letter, fly bonus, special word). Releasing the mouse sends the built word through
 * checkWordFound, which drives ShowPuzzleFound and the setValue coroutine; after the last word,
 * success shows an ad and the completion dialog in an order that depends on the level. next and
 * OnLevelCompletedDialogDismiss then move on by calling initGame in place or by reloading a scene.
 * Level, pack and the shared analytics dictionary are held in static state that lives across
 * scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections;
using Language;
using wordScape.UI.Game;
using OT.Foundation;
using Model;
using System.Linq;
using Model.Data;
using wordScape.UI.dialog;
using wordScape.UI.addtiveParticle;
using valnoVex;
using wordScape;
using wordScape.UI;
using UnityEngine.EventSystems;
using TORVONO;

public class GameController : MonoBehaviour
{
    public const float KPANX = 954.0f;
    public const float KPANY = 730.0f;
    public PauseAnds pause;
    public Transform hintobj;
    public Transform hintLetterSpecialEffect;
    public Transform FlyHintParentTransform;
    public GameObject finishPanl;
    public GameObject GameC;
    public Canvas dialogCanvas;
    public Transform Ewordtran;
    LetterPosition _letterPosition;
    valueKeyarry vkarry;
    /// <summary>
    /// Letter buttons in the same order as the letters of the level's word string and as
    /// _letterPosition.position, so shuffle can pair them by index. Filled when the key panel tween
    /// finishes and emptied by sucClear.
    /// </summary>
    private readonly List<LetterBtn> _letterBtnList = new List<LetterBtn>();
    public TreeGrowth TreeGrowth;
    public WordDefinationDialog wordDefinationDialogPrefab;
    public xsText xText;
    public Epanl ep;
    public LevelCompletedDialog levelCompletedDialog;
    private int packCompletedCoins;
    private int treeNumReward;
    public guli gulisrc;
    public rate Rate;
    public Image zhepanl;
    public GameHelper h;
    string flurrkey;
    public Text title;
    DateTime FtimeN;
    DateTime Movetime;
    bool stayflag = true;
    public HintTutorial hyd;
    public SuperHintTutorial superHintTutorial;
    private bool showHintTutorialInThisLevel;
    public GameBoard gameBoard;
    public UIRewardVideo RewardVideoUI;
    /// <summary>
    /// Radius passed to LetterPosition.InitPosition when the letter buttons are laid out around the
    /// wheel.
    /// </summary>
    public float keyButtonLocalRadius = 280f;
    public GameObject LetterCountBtn;
    public GameObject FillLetterBtn;

    public FlickerStarParticle FlickerStar;

    /// <summary>
    /// Static, so it counts Start calls across scene reloads; the page-view event is logged only on
    /// the first one.
    /// </summary>
    private static int startCount = 0;
    /// <summary>
    /// Static analytics parameter map holding one entry, keyed by flurrkey. Start clears it and
    /// initGame puts the current level number in as the value, and most level events send this map.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string> flurrDic = new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>
    /// Count of wrong words of three or more letters in this level. CheckSkipLevel uses it to
    /// decide on the skip offer, and setValue logs its average per word when the level ends.
    /// </summary>
    private int _connectWordErrorCount;
    private bool _fillLetterEnable;

    public Button DictionaryBtn;

    public Transform dynamicBgContainer;
    public SuperHintBtn superHintButton;
    /// <summary>
    /// Static count of level starts in a row in which the player met the coin rule for the sale
    /// popup. Only CheckSaleDialogState changes it.
    /// </summary>
    static int _levelsPlayedInQualifiedShowSale;
    int vfnum;
    /// <summary>
    /// Set when a hint letter starts flying and cleared by ShowHintLetterAnimation after the letter
    /// is shown, so HandleHint ignores taps while one is running.
    /// </summary>
    bool _isShowingHint;

    public GameHintBtn HintBtn;
    /// <summary>
    /// Guards success so it runs once per level even if setValue finishes more than once with
    /// levelFinished set. initGame resets it.
    /// </summary>
    bool succesShowed = false;

    public GameObject fillLetterPriceContainer;
    public Text fillLetterPriceText;

    private bool _letterLeftCountEnable;

    void Awake()
    {
        // Static and singleton hooks are set before any Start runs so that letter buttons and ad
        // callbacks can reach this controller. OnDestroy removes the event subscriptions added
        // here.
        ADManager.Instance.gam = this;
        UpdateModel.Instance.OnGameSceneLoaded();
        ShareClass.dialogBackground = zhepanl.gameObject;
        ShareClass.scen = "Game";
        xText.Game = GameC.transform;
        xText.BonusBtnTransform = Ewordtran;
        LetterBtn.gam = this;

        ADManager.Instance.OnFullScreenAdShowedHandler += OnFullScreenAdShowed;
        LanguageDialog.OnLanguageChangeHandler += HandlerLanguageChanged;
        BillingModel.Instance.OnSpinRewardFirmAction = HandleSpinRewardEnd;
    }

    void RefreshDynamicBg()
    {
        if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
        {
            // A level of -1 means no level was chosen, so the background uses the pack of the
            // latest unlocked level, the same choice Start makes below.
            DynamicBgManager.ApplyBg(LevelManager.Instance.GetPackByLevel(ShareClass.level != -1 ? ShareClass.level : GameDataManager.Instance.GetLatestLevel()), dynamicBgContainer);
        }
    }

    void Start()
    {
        RefreshDynamicBg();
        // The counter is static, so returning to the scene does not log the page event again.
        startCount++;
        if (startCount == 1)
        {
            CommonUtil.FlurryAndLog(true, "PageGame");
        }
        vkarry = transform.GetComponent<valueKeyarry>();
        _letterPosition = new LetterPosition();
        // -1 means the scene was opened without a chosen level; it falls back to the latest level
        // and its pack.
        if (ShareClass.level == -1)
        {

            ShareClass.level = GameDataManager.Instance.GetLatestLevel();
            ShareClass.Pack = LevelManager.Instance.GetPackByLevel(ShareClass.level);
        }
        int part = 0;
        // Groups levels for analytics. Levels up to 94 are part 0; level 95 gives 1 + 1/100 = 1,
        // level 194 gives 1 + 100/100 = 2, and level 195 gives 2 as well.
        if (ShareClass.level > 94)
        {
            part = 1 + (ShareClass.level - 94) / 100;
        }
        // The dictionary is static and keeps entries from an earlier scene, so it is cleared
        // before the one key for this part is added.
        flurrDic.Clear();
        flurrkey = "part" + part;
        flurrDic.Add(flurrkey, "0");
        initNum();
        initGame();

        // The help screen opens by itself only on level 1, the first time, and is then marked as
        // shown.
        if (!GameDataManager.Instance.IsHelpShow() && ShareClass.level == 1)
        {
            h.Helpbtn();
            GameDataManager.Instance.SetHelpShowed();
        }
        ADManager.Instance.RewardVideoAdHandler = HandleRewardVideoShowed;
        RewardVideoUI.RefreshButton();

        WaitForAds.Instance.OnAdShow = HandlerAdLoadingProgressShow;
        fillLetterPriceText.text = GameStrady.Instance.GetFillLetterPrice().ToString();
    }

    /// <summary>
    /// Callback for a finished spin reward. Coins fly in from where the spin started, a hint reward
    /// becomes a free hint after 0.3 s, and a hint-sale reward extends the sale end time and shows
    /// it on the hint button.
    /// </summary>
    private void HandleSpinRewardEnd(SpinReward spinReward)
    {
        RewardData rewardData = spinReward.Reward;
        switch (rewardData.rewardType)
        {
            case RewardData.RewardType.COIN:
                CoinRecorder.single.addcoin(rewardData.count, spinReward.StartPosition, 0f);
                break;
            case RewardData.RewardType.HINT:
                DelayInvoke(0.3f, () => HandleHint(true));
                break;
            case RewardData.RewardType.HINT_SALE_TIME:
                GameDataManager.Instance.UpdateHintSaleEndTime(rewardData.count);
                HintBtn.ShowHintSale(spinReward.StartPosition);
                break;
        }
    }

    /// <summary>
    /// Runs an action after a delay in seconds on this object's coroutine runner. The returned
    /// Coroutine lets a caller stop it, and destroying this object also stops it.
    /// </summary>
    public Coroutine DelayInvoke(float delay, Action action)
    {
        return StartCoroutine(_DelayInvoke(delay, action));
    }

    protected IEnumerator _DelayInvoke(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }

    void HandleRewardVideoShowed(object sender, RewardEventArg arg)
    {
        RewardVideoUI.RefreshButton();
    }

    /// <summary>
    /// While an ad loading progress view shows, the bonus panel is closed and letter colliders are
    /// off, so no word can be dragged underneath; they come back when the event reports the ad is
    /// no longer starting.
    /// </summary>
    void HandlerAdLoadingProgressShow(object sender, EventArgAd arg)
    {
        if (ep.IsShowing)
        {
            ep.Show(false);
        }
        for (int i = 0; i < _letterBtnList.Count; i++)
        {
            _letterBtnList[i].SetColliderState(!arg.adStart);
        }
    }

    /// <summary>
    /// Puts the first unfinished word into the input and runs the usual check, so the word is
    /// solved as if it had been dragged. Does nothing when every word is found.
    /// </summary>
    public void OnTestBtnClick()
    {
        List<PuzzleItem> puzzleItems = _levelItem.PuzzleItems;
        PuzzleItem firstUnhandled = puzzleItems.Find(item => !item.IsFinished);
        if (firstUnhandled == null)
        {
            return;
        }
        xText.str = firstUnhandled.puzzle;
        checkWordFound();
    }

    void initNum()
    {
        // Reset before the call so that a pack with no reward leaves both at zero, if
        // GetPackReward does not set them.
        treeNumReward = 0;
        packCompletedCoins = 0;
        GameStrady.Instance.GetPackReward(ShareClass.Pack, out treeNumReward, out packCompletedCoins);
    }

    internal void SetLettersState(bool enable)
    {
        for (int i = 0; i < _letterBtnList.Count; i++)
        {
            _letterBtnList[i].SetBtnState(enable);
        }
    }

    void Update()
    {
        // Escape closes only the topmost open layer, tested from the top down. Branches with empty
        // bodies use the call in their test to close a dialog, or let the key do nothing while a
        // loading view or a tutorial is up. If nothing is open it opens the pause menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (rate.Instance.IsShowing)
            {
                rate.Instance.guanbtn();
            }
            else if (LikeAppDialog.Instance.IsShowing)
            {
                LikeAppDialog.Instance.Close();
            }
            else if (LanguageDialog.single.IsShowing)
            {
                LanguageDialog.single.Dismiss();
            }
            else if (ThemeSelectDialog.DismissInScene())
            {
                //取消主题选择窗口的显示
            }
            else if (SaleDialog.GetShowingDialog() != null)
            {
                SaleDialog.GetShowingDialog().Close();
            }
            else if (WordDefinationDialog.CloseShowing())
            {
            }
            else if (WaitForAds.Instance.IsLoadingProgressShow)
            {
            }
            else if (letterLeftCountTutorialDialog1.IsShowing())
            {
            }
            else if (superHintTutorial.IsShowing())
            {
                superHintTutorial.HideTutorial();
            }
            else if (HintSelectDialog.IsShowing())
            {
                hintSelectDialog.Hide();
            }
            else if (BillingDialog.single.IsShowing())
            {
                BillingDialog.single.back();
            }
            else if (ep.IsShowing)
            {
                ep.Show(false);
            }
            else if (hyd.IsShowing)
            {
                hyd.backbtn();
            }
            else if (DialogManager.Instance.HandlerBackBtnClick())
            {
            }
            else if (levelCompletedDialog.gameObject.activeSelf)
            {
                // With the completion dialog open, Escape acts like its next button.
                next();
            }
            else if (pause.IsShowing)
            {
                pause.guan();
            }
            else { pause.Opentn(); }
        }
        if (Input.GetMouseButtonDown(0))
        {
            LetterBtn.press = true;
        }
        // Releasing the mouse ends a drag, and the built word is checked unless a dialog
        // background covers the screen.
        if (Input.GetMouseButtonUp(0))
        {
            LetterBtn.press = false;
            if (zhepanl.gameObject.activeSelf)
            {
                return;
            }
            checkWordFound();
        }
    }

    /// <summary>
    /// True when the completion dialog is shown before the full-screen ad (odd levels above 30);
    /// false when the ad comes first and the dialog waits for it.
    /// </summary>
    bool isShowLevelCompletedDialogFirst;
    /// <summary>
    /// True when this play advanced the latest unlocked level, that is, the level was beaten for
    /// the first time. Tree and pack rewards are paid only then.
    /// </summary>
    bool levelNotBeenFinished = false;

    /// <summary>
    /// True when the level just beaten was the last of its pack. It gates the pack coin reward,
    /// stops the delayed ad, and makes SaveLevelProgress clear the save.
    /// </summary>
    bool pageFflag = false;
    /// <summary>
    /// Set by ShowAd when a full-screen ad was shown, so the next ad-closed event opens the
    /// completion dialog once and then clears it.
    /// </summary>
    bool _handleFullScreenEvent;
    bool _levelFinished;

    LevelItem _levelItem;

    public HintSelectDialog hintSelectDialog;

    /// <summary>
    /// Used only in the ad-first flow: the completion dialog opens when the ad ends, and clearing
    /// the flag stops later ad events in the same scene from opening it again.
    /// </summary>
    private void OnFullScreenAdShowed(object sender, EventArgs args)
    {
        if (!isShowLevelCompletedDialogFirst && _handleFullScreenEvent)
        {
            _handleFullScreenEvent = false;
            ShowLevelCompletedDialog();
            if (levelNotBeenFinished && GameStrady.Instance.IsShowRemoveAdDialog(_levelItem.order))
            {
            }
        }
    }

    void ShowLevelCompletedDialog()
    {
        // Moves the coin counter in the sibling order next to the dialog background so it sits
        // with the dialog that is about to open; next repeats this when leaving.
        CoinRecorder.single.transform.SetSiblingIndex(zhepanl.transform.GetSiblingIndex() - 1);
        gulisrc.Stop();
        levelCompletedDialog.OnNextBtnShowEventHandler = OnNextBtnShow;

        levelCompletedDialog.DictionaryBtnClickAction = () => { HandleDictionaryBtnClick(false); };
        // The arguments are a random congratulation text, tree reward (only for a first win),
        // bonus word count and coins, pack reward (only for a first win that also ends the pack),
        // whether the dictionary button shows, and the pack of the current level.
        levelCompletedDialog.Show(
            LanguageService.Instance.GetStringByKey(_congratulationKeys[UnityEngine.Random.Range(0, _congratulationKeys.Length)])
            , levelNotBeenFinished ? treeNumReward : 0,
            Epanl.BounsWordNum,
            ep.GetTotalBonusCoins(),
            levelNotBeenFinished && pageFflag ? packCompletedCoins : 0,
            GameStrady.Instance.IsShowDictionaryInWin(),
            LevelManager.Instance.GetPackByLevel(ShareClass.level)
        );
    }

    private static readonly string[] _congratulationKeys = new string[] { "Great", "Bravo", "Excellent", "Amazing", "Well done", "Good Job" };

    /// <summary>
    /// In the dialog-first flow the ad plays 0.8 s after the dialog's next button appears, unless
    /// the pack was completed, in which case no ad is shown here.
    /// </summary>
    private void OnNextBtnShow(object sender, EventArgs arg)
    {
        if (isShowLevelCompletedDialogFirst && !pageFflag)
        {
            Invoke("ShowAdDelay", 0.8f);
        }
    }

    /// <summary>
    /// Handles a released drag. It clears the letter selection, then sorts the word as not in the
    /// dictionary, a board word (new or found before), or a bonus word, updates the hint error
    /// counter and skip offer, and finally clears the input or plays the error effect.
    /// </summary>
    void checkWordFound()
    {
        LetterBtn.clear();
        string strN = xText.str;
        if (string.IsNullOrEmpty(strN))
        {
            return;
        }
        if (strN.Length > 2)
        {
            TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Level]Move",flurrDic);
        }
        // stayflag turns false once two moves are more than two minutes apart, and LogStayGameTime
        // then skips its event. Each faster move resets the timer, so gaps are measured between
        // moves, not from the start.
        if (stayflag == true)
        {
            TimeSpan tst = DateTime.Now - Movetime;
            if (tst.TotalMinutes > 2)
            {
                stayflag = false;
            }
            else
            {
                Movetime = DateTime.Now;
            }
        }
        bool found = false;
        bool isInDictionary;
        // isInDictionary is false for strings the level's dictionary does not know; puzzleItem is
        // null for valid words that are not on the board.
        PuzzleItem puzzleItem = _levelItem.GetPuzzleItem(strN, out isInDictionary);
        if (!isInDictionary)
        {
            tishi.single.setText(0);
        }
        else if (puzzleItem != null)
        {
            if (puzzleItem.IsFinished)
            {
                gameBoard.ShowPuzzleAlreadyFound(puzzleItem);
            }
            else
            {
                found = true;

                _levelItem.SetPuzzleFound(puzzleItem);
                ShowPuzzleFound(puzzleItem);
            }
        }
        else
        {
            // Not a board word: the bonus panel says whether it is an unfound bonus word (1),
            // already collected (2) or unknown (0). A repeat bonus word shakes the bonus button.
            int state = ep.containtype(strN);//state  0: not found  1: Bonus  2: already found
            if (state == 2)
            {
                tishi.single.setText(2);
                shake(Ewordtran);
            }
            else if (state == 1)
            {
                gulisrc.ShowBonusWordFound();
                xText.ShowLettersFlyToBonusWords();
                TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Level]bonus",flurrDic);
                found = true;
            }
        }
        // GameHintBtn.errorNum counts wrong words in a row across the level and goes back to 0 on
        // any hit. Only misses of three or more letters feed the skip-level counter.
        if (found)
        {
            GameHintBtn.errorNum = 0;
        }
        else
        {
            if (strN.Length > 2)
            {
                CheckSkipLevel();
            }

            GameHintBtn.errorNum++;
        }
        // The first miss of two or more letters, before the hint tutorial was ever shown and while
        // words remain, starts that tutorial. found is set so the input clears quietly instead of
        // playing the error effect.
        if (!found && !GameDataManager.Instance.IsHintTutorialShowed() && strN.Length > 1 && !_levelItem.IsFinished)
        {
            found = true;
            hyd.startYd();
            showHintTutorialInThisLevel = true;
        }
        if (found)
        {
            xText.rect.gameObject.SetActive(false);
            xText.str = null;
        }
        else
        {
            xText.cuowu();
        }
    }

    /// <summary>
    /// Counts one more wrong word and asks the strategy whether to offer a paid level skip, which
    /// returns the price. Buying takes the coins, unlocks the next level only if this is the latest
    /// one, and leaves through next; the second callback opens the coin store.
    /// </summary>
    void CheckSkipLevel()
    {
        _connectWordErrorCount++;
        int price;
        if (GameStrady.Instance.IsShowSkipLevel(_levelItem.order, _levelItem.PuzzleItems.Count, _connectWordErrorCount, out price))
        {
            TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("ShowSkipLevel", CommonUtil.getDictionary("level", _levelItem.order.ToString()));
            PurchaseDialog dialog = DialogManager.Instance.GetDialog<PurchaseDialog>();
            string title = LanguageService.Instance.GetStringByKey("title_skip_level");
            string message = LanguageService.Instance.GetStringByKey("msg_skip_level");
            Action action = () =>
            {
                TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("BuySkipLevel", CommonUtil.getDictionary("level", _levelItem.order.ToString()));
                CoinRecorder.single.addcoin(-price);
                if (_levelItem.order == GameDataManager.Instance.GetLatestLevel())
                {
                    levelNotBeenFinished = true;
                    GameDataManager.Instance.SetLatestLevel(_levelItem.order + 1);
                    FacebookModel.Instance.SynchronizeData();
                }
                next();
            };
            dialog.Show(price, title, message, action, () =>
            {
                BillingDialog.single.Show(true);
            });
        }
    }

    /// <summary>
    /// Shakes the transform 10 units left and right; each move takes 0.1 s and two yoyo loops give
    /// about 0.4 s in all. The start position is stored and put back on completion, so repeated
    /// shakes do not drift.
    /// </summary>
    void shake(Transform tran)
    {
        Vector3 v = tran.localPosition;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(tran.DOLocalMoveX(v.x - 10, 0.1f));
        sequence.Append(tran.DOLocalMoveX(v.x + 10, 0.1f));
        sequence.SetLoops(2, LoopType.Yoyo).OnComplete(() => { tran.localPosition = v; });
    }

    /// <summary>
    /// Reveals the next letter of the word chosen by GetHintPuzzleItem. A free hint costs 0; a paid
    /// hint reads its price from the button text and uses 120 when that is empty or does not parse.
    /// When the hint tutorial is active the hint goes ahead and no coins are taken even without
    /// enough coins.
    /// </summary>
    void HandleHint(bool free)
    {
        if (_isShowingHint)
        {
            return;
        }
        int coin = 0;
        if (!free)
        {
            int.TryParse(HintBtn.PriceText.text, out coin);
            if (coin == 0)
            {
                coin = 120;
            }
        }
        // Too few coins opens the coin store and nothing is revealed. The tutorial check lets a
        // tutorial hint through with any balance.
        if ((CoinRecorder.coin < coin) && !(hyd.gameObject.activeSelf))
        {
            BillingDialog.single.shangcbtn();
        }
        else
        {
            // Null when no unfinished word is left to hint, so nothing is charged.
            PuzzleItem puzzleItem = _levelItem.GetHintPuzzleItem();
            if (puzzleItem == null)
            {
                return;
            }
            if (GameDataManager.Instance.GetWordScapeTestUserType() != Model.Data.WordScapeTestUserType.NORMAL_USER)
            {
                string testGroup = GameDataManager.Instance.GetWordScapeTestUserType() == Model.Data.WordScapeTestUserType.WORD_CROSS ? "Cross" : "Scapes";
                CommonUtil.FlurryAndLog(true, "[Test][Levels][" + 
                    CommonUtil.GetISOCountryCode() + 
                    "][" + testGroup + "]Hint");
            }

            CommonUtil.FlurryAndLog(true, "ProgressBeforeHint", "progress", ((int)(_levelItem.GetFinishProgress() * 100)).ToString());
            if (coin != 0)
            {
                TORVONO.FlurryAnalytics.Instance.LogEvent((GameStrady.Instance.IsHalfPrice(coin) ? "HintHalfPrice" : "HintFullPrice"));
            }
            _isShowingHint = true;
            TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Game]Hint",flurrDic);
            SoundManager.Instance.playsound(0);
            // Coins are taken only outside the tutorial, and only hints that cost something add to
            // this level's hint count.
            if (!hyd.gameObject.activeSelf)
            {
                CoinRecorder.single.addcoin(-coin);
                if (coin > 0)
                {
                    GameDataManager.Instance.AddCurrentLevelUsedHintCount();
                }
            }
            // GetNextLetterPosition returns a grid cell; a cell past the row or column length has
            // no board item, so no letter is shown.
            Vector2 pos = puzzleItem.GetNextLetterPosition();
            if (pos.x > _levelItem.rowLength - 1 || pos.y > _levelItem.columnLength - 1)
            {
                return;
            }
            GameGridItem gameGridItem = gameBoard.GetItemInBoard(pos);
            StartCoroutine(ShowHintLetterAnimation(gameGridItem, HintBtn.transform.position));
        }
    }

    public void OnHintBtnClick()
    {
        HandleHint(false);
    }

    /// <summary>
    /// Sends a hint sprite along an arc from startPosition to the target cell. After 0.5 s it shows
    /// the letter on the board, adds the effect and allows the next hint; 0.15 s later it moves the
    /// hint tutorial on if that is open.
    /// </summary>
    IEnumerator ShowHintLetterAnimation(GameGridItem gameGridItem, Vector2 startPosition)
    {
        Transform letterTransform = gameGridItem.transform;
        Transform tran = Instantiate(hintobj, FlyHintParentTransform, false);
        tran.localScale = Vector3.one;
        tran.position = startPosition;
        tran.GetComponent<ArcMove>().end = letterTransform.position;

        if (hyd.gameObject.activeSelf)
        {
            hyd.HideTutorialDialog();
        }
        yield return new WaitForSeconds(0.5f);
        gameBoard.ShowHintLetter(gameGridItem);

        Transform pgv = Instantiate(hintLetterSpecialEffect);
        pgv.SetParent(letterTransform);
        pgv.position = letterTransform.position;
        _isShowingHint = false;
        yield return new WaitForSeconds(0.15f);
        if (hyd.gameObject.activeSelf)
        {
            hyd.hints();
        }
    }

    /// <summary>
    /// Called after SetPuzzleFound has marked the word. Letters fly to their board cells; if
    /// exactly one word is left it is highlighted, and when the level is done the highlight stops.
    /// Errors in that step are logged and dropped so the reward flow below still runs.
    /// </summary>
    void ShowPuzzleFound(PuzzleItem puzzleItem)
    {
        xText.ShowLettersFlyToPositions(gameBoard.GetLettersPosition(puzzleItem), gameBoard.getTextSize());
        bool showWordDefinationTutorial = false;
        try
        {
            if (_levelItem.IsOnlyPuzzleLeft())
            {
                ShowLastUnfinishedPuzzle();
            }
            else if (_levelItem.IsFinished)
            {
                gameBoard.StopLastUnfinishedPuzzle();
            }
        }
        catch (Exception ex)
        {
            TORVONO.FlurryAnalytics.Instance.LogError("GameController #001: " + ex.Message);
        }
        // Decides, from level and found-word count, whether this is the moment to show the word
        // definition tutorial, and marks it as shown right away.
        if (GameStrady.IsShowWordDefinationTutorial(_levelItem.order, _levelItem.FoundCount))
        {
            showWordDefinationTutorial = true;
            GameDataManager.Instance.SetWordDefinationShowed();
        }
        StartCoroutine(setValue(puzzleItem, _levelItem.IsFinished, showWordDefinationTutorial));
    }

    /// <summary>
    /// Finishes a found word in timed steps: analytics for a finished level, a 0.3 s pause, letter
    /// counts, the board's found animation and a sound, then one tutorial or the found effect, then
    /// 1.5 s later success if this was the last word.
    /// </summary>
    private IEnumerator setValue(PuzzleItem puzzleItem, bool levelFinished, bool showWordDefinationTutorial)
    {
        if (levelFinished)
        {
            // Average wrong words per board word, rounded: 7 errors over 4 words is 1.75, logged
            // as 2.
            int avg = Mathf.RoundToInt((float)_connectWordErrorCount / _levelItem.PuzzleItems.Count);
            CommonUtil.FlurryAndLog(true, "TryMultiTimes", "times", avg.ToString());

            if (GameDataManager.Instance.languageType == LanguageType.US && ShareClass.level <= 150)
            {
                CommonUtil.FlurryAndLog(true, "BonusWordFind", ShareClass.level.ToString(), _levelItem.finishedBonusWords.Count.ToString());
            }
        }

        yield return new WaitForSeconds(0.3f);
        CheckLetterLeftCount();
        yield return gameBoard.ShowPuzzleFound(puzzleItem);
        SoundManager.Instance.playsound(4);

        if (showWordDefinationTutorial)
        {
            if (levelFinished)
            {
                // The definition tutorial must not come with the final word; throwing ends this
                // coroutine, so success is not reached on this path.
                throw new Exception("不能在最后一个单词显示引导");
            }
            gameBoard.ShowPuzzleClickTutorial();
            DialogManager.Instance.GetDialog<WordDefinationTutorialDialog>().Show(() => { gameBoard.HidePuzzleClickTutorial(); });
            yield break;
        }
        else if (GameDataManager.Instance.IsSuperHintTutorialShowed() || GameDataManager.Instance.GetSuperHintUsedCount() > 0 || levelFinished || !GameDataManager.Instance.IsHintTutorialShowed() || showHintTutorialInThisLevel)
        {
            gulisrc.ShowTargetWordFound();
        }
        else
        {
            GameDataManager.Instance.SetSuperHintTutorialShowed();
            superHintTutorial.ShowTutorial();
        }
        CheckDictionaryBtnState();

        StartCoroutine(CheckWordFlyBonus());

        yield return new WaitForSeconds(1.5f);

        if (levelFinished && !succesShowed)
        {
            succesShowed = true;
            success();
        }
    }

    /// <summary>
    /// Sets up the level in ShareClass.level. Start calls it, and OnLevelCompletedDialogDismiss
    /// calls it for a new level in the same pack. All per-level flags are reset first because the
    /// same controller object is reused.
    /// </summary>
    void initGame()
    {
        FtimeN = System.DateTime.Now;
        levelNotBeenFinished = false;
        stayflag = true;
        Movetime = System.DateTime.Now;
        GameHintBtn.clear();
        _levelFinished = false;
        succesShowed = false;
        _isShowingHint = false;
        _fillLetterEnable = false;
        showHintTutorialInThisLevel = false;
        _connectWordErrorCount = 0;
        xText.Clear();

        title.text = LanguageService.Instance.GetStringByKey("Level", string.Empty) + " " + ShareClass.level;
        flurrDic[flurrkey] = ShareClass.level.ToString();
        TORVONO.FlurryAnalytics.Instance.LogEventWithParameters(GameDataManager.Instance.languageType != LanguageType.US ?
                "wordscape_[Game]Play_" + GameDataManager.Instance.languageType.GetName() : "wordscape_[Game]Play",
            flurrDic);

        Dictionary<string, string> clv = new Dictionary<string, string>();
        string coinTag = string.Empty;
        // Coin bands for analytics, tagged with the level: at level 12, 120 coins gives "12-120",
        // 121 gives "12-500", 1001 gives "12-1000b".
        if (CoinRecorder.coin < 121)
        {
            coinTag = flurrDic[flurrkey] + "-120";
        }
        else if (CoinRecorder.coin < 501)
        {
            coinTag = flurrDic[flurrkey] + "-500";
        }
        else if (CoinRecorder.coin < 1001)
        {
            coinTag = flurrDic[flurrkey] + "-1000";
        }
        else
        {
            coinTag = flurrDic[flurrkey] + "-1000b";
        }

        clv.Add(flurrkey, coinTag);
        TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Level]coin", clv);

        // GenCharBoard runs before the bonus panel and board are set up, as both take the level
        // item.
        _levelItem = LevelManager.Instance.ReadLevel(ShareClass.level);
        _levelItem.GenCharBoard();
        ep.init(_levelItem);
        gameBoard.Init(_levelItem);
        gameBoard.SpecialHandler = OnSpecialLetterShowed;
        gameBoard.PuzzleItemClickAction = HandlePuzzleClick;
        //初始化字母背景
        InitLetters(_levelItem.words);
        // When the save shows the level as done, this has already started loading the next level's
        // scene, so the rest of the setup is skipped.
        if (InitLastPlayData())
        {
            return;
        }
        initSpecialWord();

        hintLetterSpecialEffect.GetComponent<HintLetterEffect>().size = gameBoard.getTextSize();

        CheckDictionaryBtnState();

        // Letter count modes: 0 hides the feature; 1 shows a paid button (its price shows only
        // after the tutorial); 2 turns counts on for free once the tutorial is seen, and shows the
        // button without a price until then.
        var showLetterLeftCountState = GameStrady.Instance.IsShowLetterLeftCount(_levelItem.order);
        switch (showLetterLeftCountState)
        {
            case 0:
                _letterLeftCountEnable = false;
                LetterCountBtn.SetActive(false);
                break;
            case 1:
                LetterCountBtn.SetActive(true);
                Transform priceNode = LetterCountBtn.transform.Find("LeftCountPrice");
                priceNode.gameObject.SetActive(GameDataManager.Instance.IsLetterLeftCountTutorialShowed());
                Text priceText = priceNode.Find("Text").GetComponent<Text>();
                int price = GameStrady.Instance.GetLetterCountPrice(_levelItem.order);
                priceText.text = price.ToString();
                _letterLeftCountEnable = false;
                break;
            case 2:
                if (GameDataManager.Instance.IsLetterLeftCountTutorialShowed())
                {
                    LetterCountBtn.SetActive(false);
                    _letterLeftCountEnable = true;
                }
                else
                {
                    LetterCountBtn.SetActive(true);
                    _letterLeftCountEnable = false;
                    LetterCountBtn.transform.Find("LeftCountPrice").gameObject.SetActive(false);
                }
                break;
        }

        StartCoroutine(CheckWordFlyBonus(true));

        bool hintEnable = false;
        // Fill letter modes: 0 off; 1 shows the button for buying if its tutorial was seen and no
        // fill letter was bought on this level; 2 shows it and fills one letter for free after the
        // letters appear, unless progress was restored.
        var showFillLetterState = GameStrady.Instance.IsShowFillLetter(_levelItem.order);
        switch (showFillLetterState)
        {
            case 0:
                _fillLetterEnable = false;
                break;
            case 1:
                if (GameDataManager.Instance.IsFillLetterTutorialShowed() && GameDataManager.Instance.GetLastFillLetterLevel() != _levelItem.order)
                {
                    hintEnable = true;
                }
                _fillLetterEnable = false;
                break;
            case 2:
                if (!this._levelItem.IsRestore)
                {
                    //Fill Letter
                    hintEnable = true;
                    _fillLetterEnable = true;
                }
                break;
        }
        if (hintEnable)
        {
            // _fillLetter is only set when the button is enabled, and SeFillLeterBtnEnable writes
            // it into the button text below.
            _fillLetter = _levelItem.GetFillLetter();
        }
        SeFillLeterBtnEnable(hintEnable);
        if (FlickerStar != null)
        {
            FlickerStar.Restart();
        }
        // True when any tutorial will open this level (letter count, fly bonus or fill letter).
        // The sale popup and update check then wait, and because of the && the sale counter does
        // not change on such levels.
        bool isShowLevelCompleteTutorial = _letterLeftCountEnable && !GameDataManager.Instance.IsLetterLeftCountTutorialShowed() ||
               IsWordFlyBonusAvailable() && !GameDataManager.Instance.IsFlyBonusTutorialShowed() ||
                    hintEnable && !GameDataManager.Instance.IsFillLetterTutorialShowed();
        if (!isShowLevelCompleteTutorial && !CheckSaleDialogState())
        {
            UpdateModel.Instance.CheckUpdateOnGame();
        }

        fillLetterPriceContainer.SetActive(GameDataManager.Instance.IsFillLetterTutorialShowed());

        if (LikeAppDialog.Instance != null)
        {
            LikeAppDialog.Instance.CheckRateAppState();
        }
    }

    void CheckDictionaryBtnState()
    {
        // The dictionary button shows only when at least one word is found and the strategy allows
        // it in game; the object is touched only when the state changes.
        bool show = _levelItem.FoundCount != 0 && GameStrady.Instance.IsShowDictionaryInGame();
        if (DictionaryBtn.gameObject.activeSelf != show)
        {
            DictionaryBtn.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Returns true when the sale popup was opened. While the special panel is up or the coin rule
    /// fails, the counter resets to 0; otherwise each level start adds one and the strategy decides
    /// from that count.
    /// </summary>
    bool CheckSaleDialogState()
    {
        if (Special.single.gameObject.activeSelf || !GameStrady.Instance.IsShowSaleCoinQualified(GameDataManager.Instance.GetCoins()))
        {
            _levelsPlayedInQualifiedShowSale = 0;
            return false;
        }
        _levelsPlayedInQualifiedShowSale++;
        if (GameStrady.Instance.IsShowSale(_levelsPlayedInQualifiedShowSale))
        {
            TORVONO.FlurryAnalytics.Instance.LogEvent("PopupSaleInGame");
            SaleDialog saleDialog = DialogManager.Instance.GetDialog<SaleDialog>();
            saleDialog.Show(() =>
            {
                TORVONO.FlurryAnalytics.Instance.LogEvent("TapPopupSaleInGame");
            });
            SaleDialog.isAutoPopup = true;
            return true;
        }
        return false;
    }

    public void OnDictionaryBtnClick()
    {
        HandleDictionaryBtnClick(true);
    }

    /// <summary>
    /// Shared by the in-game button and the completion dialog; inGame only picks which analytics
    /// names are sent. The dictionary lists found words and opens the meaning flow for a chosen
    /// one.
    /// </summary>
    private void HandleDictionaryBtnClick(bool inGame)
    {
        TORVONO.FlurryAnalytics.Instance.LogEventWithParameters(inGame ? "TapDictionaryInGame" : "TapDictionaryInWin",
            CommonUtil.getDictionary("level", _levelItem.order.ToString()));
        List<PuzzleItem> finished = _levelItem.GetFinishedPuzzles();
        DialogManager.Instance.GetDialog<WordDictionaryDialog>().Show(finished,
            puzzle =>
            {
                TORVONO.FlurryAnalytics.Instance.LogEventWithParameters(inGame ? "TapDictionaryWordInGame" : "TapDictionaryWordInWin",
        CommonUtil.getDictionary("word", puzzle.puzzle));
                HandlePuzzleMeaning(puzzle, () =>
                {
                    TORVONO.FlurryAnalytics.Instance.LogEventWithParameters(inGame ? "BuyDictionaryWordInGame" : "BuyDictionaryWordInWin",
                                    CommonUtil.getDictionary("word", puzzle.puzzle));
                });
            });
    }

    /// <summary>
    /// Taps on board words open the meaning flow only when word definitions are enabled; the board
    /// marks the tapped word first.
    /// </summary>
    private void HandlePuzzleClick(PuzzleItem puzzleItem)
    {
        if (!GameStrady.IsWordDefinationEnable())
        {
            return;
        }
        gameBoard.ShowPuzzleClick(puzzleItem);
        HandlePuzzleMeaning(puzzleItem, () =>
        {
            TORVONO.FlurryAnalytics.Instance.LogEventWithParameters(puzzleItem.IsFinished ? "DefinitionCompleted" : "DefinitionUncompleted",
        CommonUtil.getDictionary("word", puzzleItem.puzzle));
        });
    }

    /// <summary>
    /// Opens a word's definition. A word already unlocked opens at once. Otherwise a found word can
    /// be unlocked by a rewarded video when an ad is cached and the strategy allows it; else it
    /// costs coins. The caller's purchaseAction runs before the word is saved as unlocked.
    /// </summary>
    private void HandlePuzzleMeaning(PuzzleItem puzzleItem, Action purchaseAction)
    {
        if (!WordMeaningModel.Instance.IsWordMeaningOpened(puzzleItem.puzzle))
        {
            Debug.Log("has cash : " + ADManager.Instance.hascash);
            if (puzzleItem.IsFinished && ADManager.Instance.hascash && GameStrady.Instance.CanCompleteMeaningByWatchingVideo())
            {
                CommonUtil.FlurryAndLog(true, "ShowVideoIconOnDefinitio");
                String puzzleText = puzzleItem.GetText();
                DialogManager.Instance.GetDialog<PurchaseDialog>().ShowByWatchingVideo(puzzleText, LanguageService.Instance.GetStringByKey("Do you want to know the word definition?"), () =>
                {
                    ADManager.Instance.ShowRewardedVideo(() =>
                    {
                        purchaseAction();
                        WordMeaningModel.Instance.AddWord(puzzleItem.puzzle);
                        Instantiate(wordDefinationDialogPrefab, dialogCanvas.transform).Show(puzzleItem.puzzle, puzzleText);
                    }, "definition");
                });
            }
            else
            {
                int coin = GameStrady.Instance.GetWordMeaningCoin(puzzleItem);
                string puzzleText = puzzleItem.GetText();
                DialogManager.Instance.GetDialog<PurchaseDialog>().Show(coin, puzzleText, LanguageService.Instance.GetStringByKey("Do you want to know the word definition?"), () =>
                {
                    purchaseAction();
                    TORVONO.FlurryAnalytics.Instance.LogEventWithParameters(puzzleItem.IsFinished ? "BuyDefinitionCompleted" : "BuyDefinitionUncompleted",
        CommonUtil.getDictionary("word", puzzleItem.puzzle));
                    WordMeaningModel.Instance.AddWord(puzzleItem.puzzle);
                    CoinRecorder.single.addcoin(-coin);
                    Instantiate(wordDefinationDialogPrefab, dialogCanvas.transform).Show(puzzleItem.puzzle, puzzleText);
                }, () =>
                {
                    BillingDialog.single.Show(true);
                });
            }
        }
        else
        {
            Instantiate(wordDefinationDialogPrefab, dialogCanvas.transform).Show(puzzleItem.puzzle, puzzleItem.GetText());
        }
    }

    /// <summary>
    /// Letter shown on the fill letter button. It keeps char.MaxValue until initGame asks the level
    /// for one.
    /// </summary>
    private char _fillLetter = char.MaxValue;

    /// <summary>
    /// Buying a fill letter records the level, so mode 1 does not offer the button again when this
    /// level is set up again.
    /// </summary>
    public void OnFillLetterBtnClick()
    {
        int price = GameStrady.Instance.GetFillLetterPrice();
        if (CoinRecorder.coin < price)
        {
            BillingDialog.single.shangcbtn();
        }
        else
        {
            GameDataManager.Instance.SetLastFillLetterLevel(_levelItem.order);
            CoinRecorder.single.addcoin(-price);
            TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("BuyFillLetter",
            CommonUtil.getDictionary("level", _levelItem.order.ToString()));
            HandleFillLetterAcition();
        }
    }

    private void ShowFillLetterTutorial()
    {
        // The tutorial title is a format string that gets the letter currently on the fill letter
        // button.
        string title = string.Format(LanguageService.Instance.GetStringByKey("title_tutorial_fill_letter"), FillLetterBtn.GetComponentInChildren<Text>().text);
        DialogManager.Instance.GetDialog<FillLetterTutorialDialog>().Show(title, HandleFillLetterAcition);
    }

    /// <summary>
    /// The letter to fill is read back from the button text, so the button must hold exactly one
    /// character; otherwise an error is logged and nothing happens. The button is hidden before the
    /// animation starts.
    /// </summary>
    void HandleFillLetterAcition()
    {
        char[] letters = FillLetterBtn.GetComponentInChildren<Text>().text.ToCharArray();
        if (letters.Length != 1)
        {
            this.LogError("fillLetterError");
            return;
        }
        SeFillLeterBtnEnable(false);

        StartCoroutine(ShowFillLetterAniamtion(letters[0]));
    }

    /// <summary>
    /// Starts one hint flight from the fill button's first child to each board cell holding the
    /// letter, 0.1 s apart. The board decides which cells are returned.
    /// </summary>
    private IEnumerator ShowFillLetterAniamtion(char targetChar)
    {
        List<GameGridItem> items = gameBoard.GetTargetLetterPositions(targetChar);
        for (int i = 0; i < items.Count; i++)
        {
            StartCoroutine(ShowHintLetterAnimation(items[i], FillLetterBtn.transform.GetChild(0).position));
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void SeFillLeterBtnEnable(bool enable)
    {
        FillLetterBtn.SetActive(enable);
        if (enable)
        {
            FillLetterBtn.GetComponentInChildren<Text>().text = _fillLetter.ToString();

        }
    }

    /// <summary>
    /// Buying letter counts checks the saved coin total, takes the price, hides the button and
    /// shows counts on the wheel.
    /// </summary>
    public void OnLetterCountBtnClick()
    {
        SoundManager.Instance.playsound(0);
        int price = GameStrady.Instance.GetLetterCountPrice(_levelItem.order);
        if (GameDataManager.Instance.GetCoins() < price)
        {
            BillingDialog.single.shangcbtn();
        }
        else
        {
            CoinRecorder.single.addcoin(-price);
            _letterLeftCountEnable = true;
            LetterCountBtn.SetActive(false);
            CheckLetterLeftCount();
            TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("BuyLetterCount",
            CommonUtil.getDictionary("level", _levelItem.order.ToString()));
        }
    }

    /// <summary>
    /// Shows on each wheel letter how many times it still appears in unfinished words. Each word is
    /// counted alone, so a cell shared by two unfinished words counts twice: with CAT and ACT left,
    /// A, C and T each show 2. Letters not needed show 0.
    /// </summary>
    private void CheckLetterLeftCount(bool initGame = false)
    {
        if (!_letterLeftCountEnable)
        {
            return;
        }

        Dictionary<char, int> letterAndCountMap = new Dictionary<char, int>();
        for (int i = 0; i < _levelItem.PuzzleItems.Count; i++)
        {
            PuzzleItem puzzleItem = _levelItem.PuzzleItems[i];
            if (puzzleItem.IsFinished)
            {
                continue;
            }
            for (int j = 0; j < puzzleItem.puzzle.Length; j++)
            {
                var c = puzzleItem.puzzle[j];
                if (!letterAndCountMap.ContainsKey(c))
                {
                    letterAndCountMap.Add(c, 1);
                }
                else
                {
                    letterAndCountMap[c] = letterAndCountMap[c] + 1;
                }
            }
        }

        for (int i = 0; i < _letterBtnList.Count; i++)
        {
            LetterBtn letterBtn = _letterBtnList[i];
            // Only the first character of the button's value is used as its key.
            char letter = letterBtn.tvalue[0];
            letterBtn.SetLeftCount(!letterAndCountMap.ContainsKey(letter) ? 0 : letterAndCountMap[letter]);
        }
    }



    /// <summary>
    /// The fly bonus runs only on the latest unlocked level and only when the strategy allows it
    /// for that level.
    /// </summary>
    bool IsWordFlyBonusAvailable()
    {
        return GameDataManager.Instance.GetLatestLevel() == _levelItem.order && GameStrady.Instance.IsShowWordFlyBonus(_levelItem.order);
    }

    /// <summary>
    /// Puts the fly bonus marker on the board cell from UpdateWordFlyBonus, creating it the first
    /// time or moving it later, and hides it when no cell is returned. At level start it waits one
    /// frame for the board layout, resizes to the cell size, and shows its tutorial once.
    /// </summary>
    IEnumerator CheckWordFlyBonus(bool initGame = false)
    {
        if (initGame)
        {
            yield return new WaitForEndOfFrame();
        }
        if (!IsWordFlyBonusAvailable())
        {
            yield break;
        }

        Transform charItem = gameBoard.UpdateWordFlyBonus();
        if (charItem == null)
        {
            if (_uiWordFlyBonus != null)
            {
                _uiWordFlyBonus.Hide();
            }
            yield break;
        }

        if (_uiWordFlyBonus == null)
        {
            // The marker is created under the grandparent of the cell so it is not a child of a
            // single cell.
            _uiWordFlyBonus = UIWordFlyBonus.Create(charItem.parent.parent, Vector2.one * gameBoard.CellSize, charItem.position);
        }
        else
        {
            if (initGame)
            {
                _uiWordFlyBonus.SetSize(Vector2.one * gameBoard.CellSize);
            }
            _uiWordFlyBonus.Move(charItem.position, initGame);
        }
        if (!initGame || GameDataManager.Instance.IsFlyBonusTutorialShowed())
        {
            yield break;
        }
        GameDataManager.Instance.SetFlyBonusTutorialShowed();
        DialogManager.Instance.GetDialog<FlyBonusTutorialDialog>().Show(null, Vector2.one * gameBoard.CellSize, charItem.position);
    }

    private UIWordFlyBonus _uiWordFlyBonus;

    /// <summary>
    /// The special word is set up only when this level is at least the latest special level and the
    /// latest level, and not below the starting level for special words.
    /// </summary>
    void initSpecialWord()
    {
        if (ShareClass.level < GameDataManager.Instance.GetLatestSpecialLevel() ||
            ShareClass.level < GameDataManager.Instance.GetLatestLevel())
        {
            return;
        }
        if (ShareClass.level < GameDataManager.Instance.GetSpecialWordStartMinLevel())
        {
            return;
        }
        string specialWord = LevelManager.Instance.GetSpecialWord(ShareClass.level);
        PuzzleItem puzzleItem = _levelItem.GetPuzzleItem(specialWord);
        if (!string.IsNullOrEmpty(specialWord) && puzzleItem != null)
        {
            _levelItem.SpecialWord = specialWord;

            // Letters of the special word found earlier come back from saved data, so a restored
            // level keeps them.
            bool[] mWords = GameDataManager.Instance.GetLastSpecailWordFound(specialWord);
            int rewardCount = _levelItem.GetSpcialWordRewardCount();

            gameBoard.SetSpecialWord(puzzleItem, mWords, rewardCount);
        }
    }

    /// <summary>
    /// Board callback when a special or fly bonus letter is revealed. A special letter marks its
    /// index, pays coins and saves progress and the level. A fly bonus letter pays coins, hides the
    /// marker when the level is done, and moves it on when a hint revealed it.
    /// </summary>
    void OnSpecialLetterShowed(object sender, SpecialWordEventArgs args)
    {
        switch (args.TypeOfChar)
        {
            case CharType.Special:
                args.specialPuzzleItem.SpecialWordArray[args.index] = true;
                CoinRecorder.single.addcoin(GameStrady.Instance.GetSpecialWordCoin(), args.LetterTransform, 0f);
                GameDataManager.Instance.SetLastSpecailWordFound(args.specialPuzzleItem);
                GameDataManager.Instance.SetLatestSpecialLevel(ShareClass.level);
                break;
            case CharType.FlyBonus:
                if (_levelItem.IsFinished)
                {
                    _uiWordFlyBonus.Hide();
                }
                if (args.HintFound)
                {
                    StartCoroutine(CheckWordFlyBonus());
                }
                CoinRecorder.single.addcoin(GameStrady.Instance.GetFlyBonusCoin(), args.LetterTransform, 0f);
                break;
        }

    }

    /// <summary>
    /// Restores any saved board for this level. When the save already counts as complete, the game
    /// moves to the next level and reloads the scene rather than show a finished board, and returns
    /// true so that initGame stops there.
    /// </summary>
    bool InitLastPlayData()
    {
        GameDataManager.Instance.GetLastPlayData(ref _levelItem, true);
        if (_levelItem.IsFinished || IsLevelCompleted())
        {
            ShareClass.level++;
            ShareClass.Pack = LevelManager.Instance.GetPackByLevel(ShareClass.level);
            GameDataManager.Instance.SetLatestLevel(ShareClass.level);
            ThemeManager.LoadGameScene();
            return true;
        }
        // Only reached when words remain, so the board shows the restored letters before the key
        // panel tween ends.
        gameBoard.RestorePlayData(_levelItem.PuzzleItems);
        return false;
    }

    /// <summary>
    /// True when every word is finished, and also when the level has no words.
    /// </summary>
    private bool IsLevelCompleted()
    {
        for (int i = 0; i < _levelItem.PuzzleItems.Count; i++)
        {
            if (!_levelItem.PuzzleItems[i].IsFinished)
            {
                return false;
            }
        }
        return true;
    }

    void InitLetters(string str)
    {
        // From() makes the panel start 1460 units below its placed position and ease back in 0.8
        // s. The buttons are created in the completion callback, one per letter, from the wheel
        // positions for that letter count.
        vkarry.keyPanl.DOLocalMoveY(-1460f, 0.8f).From().SetEase(Ease.OutBack).OnComplete(delegate ()
            {
                char[] c = str.ToCharArray();
                int tlength = c.Length;
                _letterPosition.InitPosition(tlength, keyButtonLocalRadius);
                for (int i = 0; i < c.Length; i++)
                {
                    LetterBtn keyBtn = vkarry.Getkbtn();
                    keyBtn.UpdateData(_letterPosition.position[i], c[i].ToString());
                    _letterBtnList.Add(keyBtn);
                }
                OnLetterBtnsShowed();
            });
        // Runs at once, before the tween finishes and the buttons exist.
        LetterBtn.clear();
    }
    public SimpleTutorialDialog letterLeftCountTutorialDialog1;
    /// <summary>
    /// Runs when the letter buttons exist. It shows the letter count tutorial the first time the
    /// button is visible (its callback turns counts on for free), otherwise refreshes counts. Then
    /// it runs the free fill letter or its tutorial, and highlights the last word if only one
    /// remains.
    /// </summary>
    void OnLetterBtnsShowed()
    {
        if (!GameDataManager.Instance.IsLetterLeftCountTutorialShowed() && LetterCountBtn.activeSelf)
        {
            GameDataManager.Instance.SetLetterLeftCountTutorialShowed();
            letterLeftCountTutorialDialog1.Show(GameObject.Find("Canvas").GetComponent<GraphicRaycaster>(), GameObject.Find("EventSystem").GetComponent<EventSystem>(), () =>
            {
                LetterCountBtn.SetActive(false);
                _letterLeftCountEnable = true;
                CheckLetterLeftCount(true);
                DialogManager.Instance.GetDialog<LetterLeftCountTutorialDialog>().Show(null);
            }, "Tap to enable the number mark to help you solve the puzzle.");
        }
        else
        {
            CheckLetterLeftCount();
        }

        if (_fillLetterEnable)
        {
            if (!GameDataManager.Instance.IsFillLetterTutorialShowed())
            {
                GameDataManager.Instance.SetFillLetterTutorialShowed();
                ShowFillLetterTutorial();
                fillLetterPriceContainer.SetActive(false);
            }
            else
            {
                HandleFillLetterAcition();
                fillLetterPriceContainer.SetActive(true);
            }
        }
        if (_levelItem.IsOnlyPuzzleLeft())
        {
            ShowLastUnfinishedPuzzle();
        }
    }

    /// <summary>
    /// Precondition: at least one unfinished word, as the first one is taken by index; callers
    /// check IsOnlyPuzzleLeft first.
    /// </summary>
    void ShowLastUnfinishedPuzzle()
    {
        List<PuzzleItem> puzzleItems = _levelItem.PuzzleItems;
        PuzzleItem puzzleItem = puzzleItems.Where(item => !item.IsFinished).ToArray()[0];
        gameBoard.ShowLastUnfinishedPuzzle(puzzleItem);
    }

    /// <summary>
    /// suiji reorders the stored wheel positions, and each button moves to the position with its
    /// index, so letters swap places while the list order stays the same.
    /// </summary>
    public void shuffle()
    {
        SoundManager.Instance.playsound(0);
        _letterPosition.suiji();
        for (int i = 0; i < _letterBtnList.Count; i++)
        {
            _letterBtnList[i].rectposition = _letterPosition.position[i];
        }
    }

    /// <summary>
    /// Ends a beaten level. It logs analytics, clears the saved board, unlocks the next level when
    /// this was the latest, notes a pack change, stores bonus words, then shows the completion
    /// dialog first or the ad first.
    /// </summary>
    void success()
    {
        if (ShareClass.level <= 150 && GameDataManager.Instance.languageType == LanguageType.US)
        {
            CommonUtil.FlurryAndLog(true, "UseHintTimesPerLevel", ShareClass.level.ToString(), GameDataManager.Instance.GetCurrentLevelUsedHintCount().ToString());
        }
        GameDataManager.Instance.ResetCurrentLevelUsedHintCount();
        TORVONO.FlurryAnalytics.Instance.LogEventWithParameters(
            (GameDataManager.Instance.languageType != LanguageType.US ? 
                "wordscape[Game]Win_" + GameDataManager.Instance.languageType.GetName() : "wordscape[Game]Win"),flurrDic);
        GameDataManager.Instance.ClearLastPlayData(_levelItem.Language);
        // levelNotBeenFinished marks a first win; replaying an older level leaves the latest level
        // alone and pays no tree or pack reward.
        if (ShareClass.level == GameDataManager.Instance.GetLatestLevel())
        {
            levelNotBeenFinished = true;
            GameDataManager.Instance.SetLatestLevel(ShareClass.level + 1);
        }
        else
        {
            levelNotBeenFinished = false;
        }
        int nexpack = LevelManager.Instance.GetPackByLevel(ShareClass.level + 1);
        // Compares this pack with the pack of the next level, so pageFflag is true after the last
        // level of a pack.
        pageFflag = ShareClass.Pack != nexpack;
        if (pageFflag)
        {
            ShareClass.Pack = nexpack;
        }
        if (_levelItem.finishedBonusWords != null)
        {
            for (int i = 0; i < _levelItem.finishedBonusWords.Count; i++)
            {
                string word = _levelItem.finishedBonusWords[i];
                BonusWordModel.Instance.AddBonusWord(word);
            }
        }
        LogStayGameTime();
        _levelFinished = true;

        isShowLevelCompletedDialogFirst = IsShowLevelCompletedDialogFirst();
        if (isShowLevelCompletedDialogFirst)
        {
            ShowLevelCompletedDialog();
        }
        else
        {
            // If no full-screen ad is shown the dialog opens now; otherwise OnFullScreenAdShowed
            // opens it when the ad ends.
            bool showFullAd = ShowAd();
            if (!showFullAd)
            {
                ShowLevelCompletedDialog();
            }
        }
    }

    /// <summary>
    /// Asks the ad manager for a full-screen ad and records whether one showed, which arms the
    /// one-time dialog opening in OnFullScreenAdShowed.
    /// </summary>
    bool ShowAd()
    {
        bool showFullAd = ADManager.Instance.ShowAd(false);
        _handleFullScreenEvent = showFullAd;
        return showFullAd;
    }

    /// <summary>
    /// Dialog first on odd levels above 30: level 31 gives true, 32 and 29 give false.
    /// </summary>
    static bool IsShowLevelCompletedDialogFirst()
    {
        return ShareClass.level > 30 && ShareClass.level % 2 == 1;
    }

    /// <summary>
    /// Called by name through Invoke from OnNextBtnShow.
    /// </summary>
    void ShowAdDelay()
    {
        ShowAd();
    }

    /// <summary>
    /// Returns every letter button to vkarry and empties the list, so InitLetters can build the
    /// next set.
    /// </summary>
    void sucClear()
    {
        ep.clear();//清空奖杯界面单词
        for (int i = 0; i < _letterBtnList.Count; i++)
        {
            LetterBtn keyBtn = _letterBtnList[i];
            vkarry.clearK(keyBtn);//清空
        }
        _letterBtnList.Clear();
        LetterBtn.clear();
    }

    /// <summary>
    /// Moves ShareClass.level on before the dialog closes; the handler set here decides, once the
    /// dialog is dismissed, whether to reload a scene or call initGame in place.
    /// </summary>
    public void next()//下一关事件，
    {
        sucClear();
        SoundManager.Instance.playsound(0);
        _levelFinished = false;
        ShareClass.level++;
        BonusWordModel.Instance.Save();
        CoinRecorder.single.transform.SetSiblingIndex(zhepanl.transform.GetSiblingIndex() - 1);
        levelCompletedDialog.OnDismissEventHandler = OnLevelCompletedDialogDismiss;
        levelCompletedDialog.Hide();
    }

    /// <summary>
    /// Past the last level the pack scene loads. A level in a new pack reloads the game scene, so
    /// Start and the background run again. Otherwise the same scene is reused: after level 5, level
    /// 6 in the same pack just calls initGame.
    /// </summary>
    private void OnLevelCompletedDialogDismiss(object sender, EventArgs arg)
    {
        ShareClass.OnDialogDimiss();
        if (ShareClass.level > LevelManager.Instance.maxLevel)
        {
            ThemeManager.LoadPackScene();
        }
        else if (LevelManager.Instance.GetPackByLevel(ShareClass.level) > LevelManager.Instance.GetPackByLevel(ShareClass.level - 1))
        {
            ThemeManager.LoadGameScene();
        }
        else
        {
            initGame();
        }
    }

    /// <summary>
    /// After a language change the level becomes the latest level, capped at maxLevel, the level
    /// data is told of the change, and the game scene reloads.
    /// </summary>
    void HandlerLanguageChanged(object sender, EventArgs args)
    {
        LanguageInfo languageInfo = LanguageService.LanguageTypeToLanguageInfo(GameDataManager.Instance.languageType);
        LanguageService.Instance.Language = languageInfo;

        ShareClass.level = Math.Min(GameDataManager.Instance.GetLatestLevel(), LevelManager.Instance.maxLevel);
        ShareClass.Pack = LevelManager.Instance.GetPackByLevel(ShareClass.level);
        TreeGrowth.UpdateTreeGrowth();
        LevelManager.Instance.LanguageChanged();
        ThemeManager.LoadGameScene();
    }

    /// <summary>
    /// Saves bonus words and level progress and removes every handler set in Awake and Start, so
    /// the singletons do not call into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        BonusWordModel.Instance.Save();
        BillingModel.Instance.OnSpinRewardFirmAction = null;
        ADManager.Instance.OnFullScreenAdShowedHandler -= OnFullScreenAdShowed;
        ADManager.Instance.RewardVideoAdHandler = null;
        WaitForAds.Instance.OnAdShow = null;

        LanguageDialog.OnLanguageChangeHandler -= HandlerLanguageChanged;
        SaveLevelProgress();
        DialogManager.Instance.ClearAll();
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            SaveLevelProgress();
        }
    }

    /// <summary>
    /// Three cases: a finished pack clears the save, a finished level clears it, and otherwise the
    /// current board is saved for InitLastPlayData to restore.
    /// </summary>
    private void SaveLevelProgress()
    {
        if (pageFflag)
        {
            GameDataManager.Instance.ClearLastPlayData(this._levelItem.Language);
        }
        else if (_levelFinished)
        {
            this.LogWarning("_levelFinished");
            // The flag stays set until next() or initGame, so every pause after the level ends
            // clears the data again rather than save the finished board.
            GameDataManager.Instance.ClearLastPlayData(this._levelItem.Language);
        }
        else
        {
            GameDataManager.Instance.SetLastPlayData(_levelItem);
        }
    }

    /// <summary>
    /// Logs whole minutes since the level started, cut down: 5.9 minutes at level 12 gives "12-5".
    /// Skipped once a gap of more than two minutes between moves has cleared stayflag.
    /// </summary>
    public void LogStayGameTime()
    {
        if (stayflag == true)
        {
            TimeSpan tst = DateTime.Now - FtimeN;
            int a = (int)tst.TotalMinutes;
            Dictionary<string, string> clv = new Dictionary<string, string>();
            string coinTag = flurrDic[flurrkey] + "-" + a.ToString();
            clv.Add(flurrkey, coinTag);
            TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("wordscape_[Level]stay", clv);
        }
    }

    /// <summary>
    /// Hides the pause panel by scaling it to zero and turns off the background, so the image built
    /// at the end of the frame is taken after the menu is closed.
    /// </summary>
    public void OnAskFriendBtnClcik()
    {
        SoundManager.Instance.playsound(0);
        pause.transform.localScale = Vector3.zero;
        ShareClass.dialogBackground.SetActive(false);
        pause.transform.localPosition = Vector3.zero;
        TORVONO.FlurryAnalytics.Instance.LogEventWithParameters("AskFriends",
            CommonUtil.getDictionary("level", ShareClass.level.ToString()));
        StartCoroutine(CreateAndShareAskFriendImage());
    }

    /// <summary>
    /// Builds a share image through an Android Java class: grid size, each cell's state, and the
    /// wheel letters, then saves a file and shares it if a path came back. It calls Android APIs
    /// directly.
    /// </summary>
    private IEnumerator CreateAndShareAskFriendImage()
    {
        yield return new WaitForEndOfFrame();
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        int theme = ThemeManager.GetCurrentTheme() != ThemeManager.Theme.Dynamic ? 0 : 1;
        AndroidJavaObject askFriendImageBuilder = new AndroidJavaObject("com.zb.askfriendimage.AskFriendImageBuilder"
            , theme, currentActivity, _levelItem.columnLength, _levelItem.rowLength, _levelItem.words.Length);
        // Walks each word from its start cell, one step down for vertical words and right
        // otherwise. Cells shared by words are sent once per word.
        foreach (PuzzleItem item in _levelItem.PuzzleItems)
        {
            int x = item.column;
            int y = item.row;
            char[] puzzleChars = item.GetText().ToCharArray();

            for (int i = 0; i < item.puzzle.Length; i++)
            {
                // '?' in GetText marks a hidden letter. In the special word, with a reward count
                // of 1 only the first hidden letter is marked special and the rest show as not
                // found.
                if (puzzleChars[i] == '?')
                {
                    if (_levelItem.SpecialWord != null && _levelItem.SpecialWord.ToUpper() == item.puzzle)
                    {
                        if (_levelItem.GetSpcialWordRewardCount() == 1 && i > 0)
                        {
                            askFriendImageBuilder.Call("setTableItemNotFound", x, y);
                        }
                        else
                        {
                            askFriendImageBuilder.Call("setTableItemSpecial", x, y);
                        }
                    }
                    else
                    {
                        askFriendImageBuilder.Call("setTableItemNotFound", x, y);
                    }
                }
                else
                {
                    askFriendImageBuilder.Call("setTableItem", x, y, puzzleChars[i]);
                }

                if (item.IsVertical())
                {
                    y++;
                }
                else
                {
                    x++;
                }
            }
        }

        char[] letters = _levelItem.words.ToCharArray();
        for (int i = 0; i < _levelItem.words.Length; i++)
        {
            askFriendImageBuilder.Call("setKeyChar", i, letters[i]);
        }
        string path = askFriendImageBuilder.Call<string>("saveAsExternalFiles", "share_temp.jpg", LanguageService.Instance.GetStringByKey("ask_friend_image_title", "Come and have a look! What is this word?")
            , LanguageService.Instance.GetStringByKey("ask_friend_image_qrcode_text", "Play Now"));
        if (!string.IsNullOrEmpty(path))
        {
            string shareSubject = LanguageService.Instance.GetStringByKey("ask_friend_share_subject", "Help me out on WordConnect!");
            CommonUtil.ShareImage(path, shareSubject, LanguageService.Instance.GetStringByKey("AskFriendContent"));
        }
    }

    public GameObject hintSelectButton;

    /// <summary>
    /// Opens or closes the super hint dialog. No effect when the level is done, and the coin store
    /// opens when coins are short. While choosing, the last-word highlight stops; the dialog's
    /// close callback restores it if one word is left.
    /// </summary>
    public void OnSelectHintButtonClick()
    {
        superHintTutorial.HideTutorial();
        if (_levelItem.IsFinished)
        {
            return;
        }
        if (HintSelectDialog.IsShowing())
        {
            hintSelectDialog.Hide();
        }
        else
        {
            CommonUtil.FlurryAndLog(true, "SuperHintTap", "level", ShareClass.level.ToString());
            if (CoinRecorder.coin < GameDataManager.Instance.GetSuperHintCoin())
            {
                BillingDialog.single.shangcbtn();
            }
            else
            {
                hintSelectDialog.Show(() =>
                {
                    if (_levelItem.IsOnlyPuzzleLeft())
                    {
                        ShowLastUnfinishedPuzzle();
                    }
                });
                gameBoard.StopLastUnfinishedPuzzle();
            }
        }
    }

    /// <summary>
    /// Reveals the cell the player picked. The dialog closes first, and the hint stops if no cell
    /// is picked, coins fell short, or no unfinished word is left. The price is read again before
    /// it is charged and the use is counted.
    /// </summary>
    public void OnSelectHintDialogOkClick()
    {
        GameGridItem item = gameBoard.GetSelectingItem();
        hintSelectDialog.Hide();
        if (item == null || CoinRecorder.coin < GameDataManager.Instance.GetSuperHintCoin())
        {
            return;
        }

        PuzzleItem puzzleItem = _levelItem.GetHintPuzzleItem();
        if (puzzleItem == null)
        {
            return;
        }

        _isShowingHint = true;
        SoundManager.Instance.playsound(0);
        int price = GameDataManager.Instance.GetSuperHintCoin();
        if (price > 0)
        {
            CommonUtil.FlurryAndLog(true, "SuperHintBuy", "level", ShareClass.level.ToString());
            CommonUtil.FlurryAndLog(true, "ProgressBeforeSuperHint", "progress", ((int)(_levelItem.GetFinishProgress() * 100)).ToString());
        }
        CoinRecorder.single.addcoin(-price);
        GameDataManager.Instance.AddSuperHintUsedCount();
        superHintButton.UpdatePrice();
        StartCoroutine(ShowHintLetterAnimation(item, hintSelectButton.transform.position));
    }
}
