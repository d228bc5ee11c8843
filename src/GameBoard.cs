/*
 * Builds a letter grid inside a GridLayoutGroup from a level's character board, sizes the cells to
 * fit Root, and maps each puzzle item to the cells that hold its letters, in letter order. Init
 * must run first, because it creates _board and _dictionary and points the static GameGridItem
 * handlers at this board. Clicks and special-letter reveals then come back through those handlers
 * and become puzzle selections, SpecialHandler events or selection masks, depending on the mode
 * set by SetMode. Every state change goes through SetItemState, which shrinks the hidden-cell list
 * used for fly-bonus picks and letter lookup. DOTween sequences drive the tutorial pulse, the
 * shakes and the last-word flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using DG.Tweening;


public class CharClickEventArgs : EventArgs
{
    public char wordChar;
}

public class CharTypeFoundArgs : EventArgs
{
    public CharType charType;
    public bool HintFound;
}

public class GameBoard : MonoBehaviour
{

    private GameBoardMode mGameBoardMode;

    /// <summary>
    /// Gap between neighbouring cells as a fraction of the cell size; both GetCellSize and the
    /// spacing set in Init use it, so the computed size and the layout agree.
    /// </summary>
    private static readonly float CELL_INTERVAL_WEIGHT = 0.083333336f;

    /// <summary>
    /// Letter cells that are not yet hinted or found; SetItemState removes entries and Init refills
    /// the list.
    /// </summary>
    private List<GameGridItem> _hiddenGameGridItemList = new List<GameGridItem>();
    /// <summary>
    /// Cells marked Special by SetSpecialWord, which UpdateWordFlyBonus avoids when it can.
    /// </summary>
    private List<GameGridItem> _specialGameGridItemList = new List<GameGridItem>();
    /// <summary>
    /// Maps each puzzle item to its cells, where list index i is the item's letter i; crossing
    /// words share cell objects.
    /// </summary>
    private Dictionary<PuzzleItem, List<GameGridItem>> _dictionary = new Dictionary<PuzzleItem, List<GameGridItem>>();
    private GridLayoutGroup _gridLayoutGroup;
    private int _row;
    private int _column;
    private float _rootwidth;
    private float _rootheight;
    public GameObject Item;
    public GameObject EmptyItem;
    public RectTransform Root;
    public float MaxCellSize;
    private RectTransform _rectTransform;
    public EventHandler<SpecialWordEventArgs> SpecialHandler;
    public Action<PuzzleItem> PuzzleItemClickAction;
    private object mutex = new object();
    /// <summary>
    /// Indexed [row, column]; slots for empty characters stay null.
    /// </summary>
    private GameGridItem[,] _board;
    /// <summary>
    /// Looping sequences from the latest ShowLastUnfinishedPuzzle call, which
    /// StopLastUnfinishedPuzzle kills.
    /// </summary>
    private List<Sequence> _lastPuzzleAniamtionSequences = new List<Sequence>();
    /// <summary>
    /// One looping tutorial pulse per cell transform, so a repeated pulse replaces the old one
    /// instead of stacking.
    /// </summary>
    private Dictionary<Transform, Sequence> _clickTutorialSequences = new Dictionary<Transform, Sequence>();
    public GameObject PrefabLastLetter;
    public Transform QuestionMarkSpawn;
    /// <summary>
    /// Pool of last-letter flags, returned by Store when a last-word sequence is killed.
    /// </summary>
    readonly Stack<UILetterFlag> _questionMaskStack = new Stack<UILetterFlag>();

    /// <summary>
    /// Cell picked while in item-selecting mode; GetSelectingItem hands it out.
    /// </summary>
    GameGridItem selectingGridItem;
    private PuzzleItem specialPuzzleItem;
    public float CellSize;

    private void Awake()
    {
        _gridLayoutGroup = GetComponent<GridLayoutGroup>();
        _rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Solves count*cell + (count-1)*weight*cell = rootSize for cell; e.g. rootSize 1000 and count
    /// 10 give 1000 / 10.75 ≈ 93.0.
    /// </summary>
    private float GetCellSize(float rootSize, int count)
    {
        return rootSize / (count + count * CELL_INTERVAL_WEIGHT - CELL_INTERVAL_WEIGHT);
    }

    /// <summary>
    /// Turns a cell's reveal report into a SpecialHandler event: for Special, the event carries the
    /// special puzzle item and the cell's letter index; for FlyBonus, only the cell transform. Any
    /// other char type raises nothing.
    /// </summary>
    private void OnSpecialLetterShowed(object sender, CharTypeFoundArgs args)
    {
        lock (mutex)
        {
            switch (args.charType)
            {
                case CharType.Special:
                    if (specialPuzzleItem == null)
                    {
                        return;
                    }
                    // The index i found below is passed on as the letter position inside the
                    // special word; a sender outside this list raises no event.
                    List<GameGridItem> list = _dictionary[specialPuzzleItem];
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == (GameGridItem)sender)
                        {
                            SpecialHandler(this, new SpecialWordEventArgs(specialPuzzleItem, list[i].transform, i, args.charType, args.HintFound));
                            return;
                        }
                    }

                    break;
                case CharType.FlyBonus:
                    SpecialHandler(this, new SpecialWordEventArgs(((GameGridItem)sender).transform, args.charType, args.HintFound));
                    break;
            }
        }
    }

    /// <summary>
    /// Chooses the puzzle item for a clicked cell: it must contain the clicked character and own
    /// that cell. In default mode the choice, which may be null, goes to PuzzleItemClickAction; in
    /// item-selecting mode the click only moves the selection mask.
    /// </summary>
    public void OnGameGridItemClick(object sender, CharClickEventArgs arg)
    {

        lock (mutex)
        {

            var en = _dictionary.GetEnumerator();
            PuzzleItem selectItem = null;
            while (en.MoveNext())
            {
                var kv = en.Current;

                if (kv.Key.puzzle.Contains(arg.wordChar.ToString()) && kv.Value.Contains((GameGridItem)sender))
                {
                    if (selectItem == null)
                    {
                        selectItem = kv.Key;
                    }
                    else {
                        System.Random rd = new System.Random();
                        // Next(0, 2) returns 0 or 1, so a cell shared by two words picks either
                        // word with equal odds.
                        selectItem = rd.Next(0, 2) <= 0 ? kv.Key : selectItem;
                        // Scanning stops at the second match, so a third word through the same
                        // cell is never chosen.
                        break;
                    }
                }
            }
            en.Dispose();

            if (mGameBoardMode == GameBoardMode.MODE_DEFAULT)
            {
                if (PuzzleItemClickAction != null)
                {
                    PuzzleItemClickAction(selectItem);
                }
            }
            else if (mGameBoardMode == GameBoardMode.MODE_ITEM_SELECTING)
            {
                GameGridItem currentGridItem = sender as GameGridItem;
                // Hinted or found cells cannot be picked; the earlier pick goes back to the
                // waiting mask.
                if (!currentGridItem.IsFound() && !currentGridItem.IsHinted())
                {
                    if (selectingGridItem != null)
                    {
                        selectingGridItem.SetMaskType(GameGridItemMaskType.WAITING_SELECT_MASK);
                    }
                    selectingGridItem = currentGridItem;
                    currentGridItem.SetMaskType(GameGridItemMaskType.SELECTED_MASK);
                }
            }
        }


    }

    public void ShowPuzzleClick(PuzzleItem puzzleItem)
    {
        ShowPuzzleShakeAnimation(puzzleItem);
    }

    /// <summary>
    /// Rebuilds the board for a level, in a fixed order: size from the level and Root, clear old
    /// cells, compute the cell size, create the cells row by row, then map the puzzles.
    /// </summary>
    public void Init(LevelItem levelItem)
    {
        _hiddenGameGridItemList.Clear();
        _specialGameGridItemList.Clear();
        // These handlers are static, so events from every cell go to whichever board ran Init
        // last.
        GameGridItem.SpecialHandler = OnSpecialLetterShowed;
        GameGridItem.ClickAction = OnGameGridItemClick;


        setValues(levelItem);
        foreach (Transform item in _gridLayoutGroup.transform)

        {
            Destroy(item.gameObject);
        }


        specialPuzzleItem = levelItem.GetSpecialPuzzleItem();

        var widthItemSize = GetCellSize(_rootwidth, _column);
        var heightItemSize = GetCellSize(_rootheight, _row);
        // The smallest of the width fit, the height fit and MaxCellSize; e.g. 93 wide, 120 high
        // and a maximum of 100 give 93.
        CellSize = Math.Min(Math.Min(widthItemSize, heightItemSize), MaxCellSize);

        _gridLayoutGroup.spacing = new Vector2(CellSize * CELL_INTERVAL_WEIGHT, CellSize * CELL_INTERVAL_WEIGHT);
        // Using spacing.x for the height is safe because the spacing set above is square.
        var totalHeight = CellSize * _row + (_gridLayoutGroup.spacing.x * (_row - 1));


        var totalwidth = CellSize * _column + (_gridLayoutGroup.spacing.x * (_column - 1));

        // The board rect shrinks to exactly the cells plus the gaps between them.
        _rectTransform.sizeDelta = new Vector2(totalwidth, totalHeight);

        _gridLayoutGroup.cellSize = Vector2.one * CellSize;
        _dictionary.Clear();

        for (int y = 0; y < _row; y++)
        {
            for (int x = 0; x < _column; x++)
            {
                // charBoard is row-major: y picks the row and x the column, the same order the
                // GridLayoutGroup fills its children.
                char value = levelItem.charBoard[y, x];
                GameObject tran;


                // Empty characters still get a placeholder so the layout slots line up, but they
                // get no _board entry.
                if (valnoVex.CommonUtil.IsCharEmpty(value))
                {
                    tran = Instantiate(EmptyItem);
                }
                else
                {
                    GameObject go = Instantiate(Item);
                    tran = go;
                    var item = go.GetComponent<GameGridItem>();
                    _hiddenGameGridItemList.Add(item);
                    item.Init(value, CellSize);
                    _board[y, x] = item;
                }
                tran.transform.localScale = Vector3.one;
                // Passing false keeps the local values, so the scale set above survives the
                // reparenting.
                tran.transform.SetParent(_gridLayoutGroup.transform, false);

            }
        }
        // Runs after every cell exists, because GetGameGridItem reads _board, with
        // GetCharPosition's x as the row.
        for (int j = 0; j < levelItem.PuzzleItems.Count; j++)
        {
            var puzzleItem = levelItem.PuzzleItems[j];
            List<GameGridItem> items = new List<GameGridItem>();
            for (int k = 0, maxCount = puzzleItem.CharCount; k < maxCount; k++)
            {
                Vector2 vector = puzzleItem.GetCharPosition(k);
                items.Add(GetGameGridItem(vector));
            }
            _dictionary.Add(puzzleItem, items);
        }
    }

    public GameGridItem GetHintItem()
    {
        GameGridItem item = null;
        foreach (var kv in _dictionary)
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                kv.Value[i].IsHinted();
            }
        }
        return item;
    }
    /// <summary>
    /// Reads the board dimensions and allocates _board. The usable area shrinks by 2.6 times
    /// spacing.x, which at this point is the spacing left from before this Init.
    /// </summary>
    private void setValues(LevelItem levelItem)
    {
        _row = levelItem.charBoard.GetLength(0);
        _column = levelItem.charBoard.GetLength(1);
        _board = new GameGridItem[_row, _column];
        var rootRect = Root.rect;
        var offset = _gridLayoutGroup.spacing.x * 2.6f;
        _rootwidth = rootRect.width - offset;
        _rootheight = rootRect.height - offset;
    }

    GameGridItem _lastWordFlyBonuItem;
    /// <summary>
    /// Moves the fly-bonus mark to a random hidden cell, preferring cells that are not special, and
    /// clears the previous mark. It returns null when no hidden cells remain.
    /// </summary>
    public Transform UpdateWordFlyBonus()
    {
        if (_hiddenGameGridItemList.Count == 0)
        {
            return null;
        }

		var noSpecialList = _hiddenGameGridItemList.Where(item => !_specialGameGridItemList.Contains(item)).ToList();
        if (noSpecialList.Count == 0)
        {
            // If every hidden cell is special, all hidden cells become candidates again.
            noSpecialList = _hiddenGameGridItemList;
        }
        System.Random rd = new System.Random();
        if (_lastWordFlyBonuItem != null)
        {
            _lastWordFlyBonuItem.SetCharType(CharType.Default);
        }
        int index = rd.Next(0, noSpecialList.Count);
        var currentitem = noSpecialList[index];
        if (currentitem == _lastWordFlyBonuItem)
        {
            if (noSpecialList.Count != 1)
            {
                // A repeat of the last pick moves to the next index, wrapping around; e.g. with 3
                // candidates, index 2 becomes 0.
                index = ++index == noSpecialList.Count ? 0 : index;
            }
        }
        _lastWordFlyBonuItem = noSpecialList[index];
        _lastWordFlyBonuItem.SetCharType(CharType.FlyBonus);
        return _lastWordFlyBonuItem.transform;
    }

    /// <summary>
    /// Marks up to count letters of the puzzle: letters not yet found become Special cells, and
    /// found ones are recorded on the puzzle. specailWordFound needs at least min(count, CharCount)
    /// entries.
    /// </summary>
    public void SetSpecialWord(PuzzleItem puzzle, bool[] specailWordFound, int count)
    {
        int j = 0;
        for (int k = 0, maxCount = puzzle.CharCount; k < maxCount; k++)
        {
            Vector2 vector = puzzle.GetCharPosition(k);

            if (!specailWordFound[j])
            {
                var item = GetGameGridItem(vector);
                item.SetCharType(CharType.Special);
                _specialGameGridItemList.Add(item);
            }
            else
            {
                puzzle.SetSpecialWordFound(j);
            }

            j++;
            if (j >= count) break;
        }
    }

    /// <summary>
    /// Reapplies saved progress without particles: every letter of a finished puzzle becomes found,
    /// and unfinished puzzles get the letters flagged in HintArray. The puzzle items are then
    /// resynced from the cells.
    /// </summary>
    public void RestorePlayData(List<PuzzleItem> levelItemPuzzleItems)
    {
        for (int i = 0; i < levelItemPuzzleItems.Count; i++)
        {
            var puzzleItem = levelItemPuzzleItems[i];
            int k = 0;
            for (int j = 0, maxCount = puzzleItem.CharCount; j < maxCount; j++)
            {
                Vector2 vector = puzzleItem.GetCharPosition(j);
                if (puzzleItem.IsFinished)
                {
                    SetItemState(vector, GameGridItem.state_found, true);
                }
                else if (puzzleItem.HintArray[k])
                {
                    SetItemState(vector, GameGridItem.state_hinted, true);
                }
                k++;
            }
        }
        UpdatePuzzleHintCount();
    }

    private void SetItemState(Vector2 vector2, int state, bool restoreData)
    {
        GameGridItem gameGridItem = GetGameGridItem(vector2);
        SetItemState(gameGridItem, state, restoreData);
    }

    private void SetItemState(GameGridItem gameGridItem, int state, bool restoreData)
    {
        // Removing the cell first keeps the hidden list limited to unrevealed cells; removing a
        // cell that is already gone does nothing.
        _hiddenGameGridItemList.Remove(gameGridItem);
        gameGridItem.SetState(state, restoreData);
    }

    /// <summary>
    /// Copies the cell states back onto each puzzle item, so a letter revealed through a crossing
    /// word also counts as hinted for this word.
    /// </summary>
    private void UpdatePuzzleHintCount()
    {
        lock (mutex)
        {
            foreach (var kv in _dictionary)
            {
                PuzzleItem key = kv.Key;
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    GameGridItem gameGridItem = kv.Value[i];
                    if (gameGridItem.IsHinted() || gameGridItem.IsFound())
                    {
                        key.SetLetterHinted(i);
                        if (key == specialPuzzleItem)
                        {
                            key.SetSpecialWordFound(i);
                        }
                    }
                }
            }
        }
    }

    public void ShowPuzzleAlreadyFound(PuzzleItem puzzleItem)
    {
        ShowPuzzleShakeAnimation(puzzleItem);
    }

    public void ShowPuzzleClickTutorial()
    {
        foreach (var key in _dictionary)
        {
            ShowPuzzleClickTutorial(key.Key);
        }
    }

    /// <summary>
    /// Kills tweens on all puzzle cells and resets their scale to one, then kills and forgets the
    /// stored tutorial loops.
    /// </summary>
    public void HidePuzzleClickTutorial()
    {
        foreach (var key in _dictionary)
        {
            for (int i = 0, maxCount = key.Key.CharCount; i < maxCount; i++)
            {
                var characterPosition = key.Key.GetCharPosition(i);
                var item = GetGameGridItem(characterPosition);
                DOTween.Kill(item.transform);
                item.transform.localScale = Vector3.one;
            }
        }
        foreach (var sequence in _clickTutorialSequences.Values)
        {
            sequence.Kill();
        }
        _clickTutorialSequences.Clear();
    }

    private void ShowPuzzleClickTutorial(PuzzleItem puzzleItem)
    {
        for (int i = 0, maxCount = puzzleItem.CharCount; i < maxCount; i++)
        {
            var characterPosition = puzzleItem.GetCharPosition(i);
            // Reads _board directly with x as the row, like GetGameGridItem.
            ShowScaleAniamtion(_board[(int)characterPosition.x, (int)characterPosition.y].transform);
        }
    }

    private void ShowPuzzleShakeAnimation(PuzzleItem puzzleItem)
    {
        for (int i = 0, maxCount = puzzleItem.CharCount; i < maxCount; i++)
        {
            var characterPosition = puzzleItem.GetCharPosition(i);
            ShowShakeAnimation(_board[(int)characterPosition.x, (int)characterPosition.y].transform);
        }
    }

    public void ShowHintLetter(GameGridItem  item)
    { 
        SetItemState(item, GameGridItem.state_hinted, false);
        UpdatePuzzleHintCount();
    } 

    private void ShowScaleAniamtion(Transform targeTransform)
    {
        // Kills tweens on this transform and its earlier loop before starting so loops do not
        // stack; the loop runs until killed, as HidePuzzleClickTutorial does.
        DOTween.Kill(targeTransform);
        Sequence oldSequence;
        if (_clickTutorialSequences.TryGetValue(targeTransform, out oldSequence))
        {
            oldSequence.Kill();
        }
        Vector3 oldScale = targeTransform.localScale;
        Sequence sequence = DOTween.Sequence();
        // Shrinks to 0.85 over 1 s and returns over 1 s; with infinite yoyo loops this repeats
        // until killed.
        sequence.Append(targeTransform.DOScale(0.85f * Vector3.one, 1));
        sequence.Append(targeTransform.DOScale(oldScale, 1));
        sequence.SetLoops(-1, LoopType.Yoyo).Play();
        _clickTutorialSequences[targeTransform] = sequence;
    }

    /// <summary>
    /// Nudges the cell 10 units left and then right over 0.1 s each for two yoyo loops, then puts
    /// it back at the position it had at the start.
    /// </summary>
    private void ShowShakeAnimation(Transform tran)
    {

        DOTween.Kill(tran);
        Vector3 oldPosition = tran.localPosition;
        var sequence = DOTween.Sequence();
        sequence.Append(tran.DOLocalMoveX(oldPosition.x - 10, 0.1f));
        sequence.Append(tran.DOLocalMoveX(oldPosition.x + 10, 0.1f));
        sequence.SetLoops(2, LoopType.Yoyo).OnComplete(delegate
        {
            tran.localPosition = oldPosition;
        });


    }

    /// <summary>
    /// Reveals the word one letter every 0.1 s as a coroutine, so 5 letters take about 0.5 s. The
    /// puzzle items are resynced only after the last letter.
    /// </summary>
    public IEnumerator ShowPuzzleFound(PuzzleItem puzzleItem)
    {
        for (int i = 0, maxCount = puzzleItem.CharCount; i < maxCount; i++)
        {
            var characterPosition = puzzleItem.GetCharPosition(i);
            SetItemState(characterPosition, GameGridItem.state_found, false);
            yield return new WaitForSeconds(0.1f);
        }
        UpdatePuzzleHintCount();
    }

    private GameGridItem GetGameGridItem(Vector2 position)
    {
        // Float coordinates are truncated; x is the row and y the column. Empty-character slots
        // return null.
        return _board[(int)position.x, (int)position.y];
    }

    public GameGridItem GetItemInBoard(Vector2 position)
    {
        return GetGameGridItem(position);
    }

    public List<Vector2> GetLettersPosition(PuzzleItem puzzleItem)
    {
        List<Vector2> list = new List<Vector2>();
        for (int i = 0, maxCount = puzzleItem.CharCount; i < maxCount; i++)
        {
            var characterPosition = puzzleItem.GetCharPosition(i);
            // These are world positions, not the local positions the layout uses.
            list.Add(_board[(int)characterPosition.x, (int)characterPosition.y].transform.position);
        }
        return list;
    }

    internal float getTextSize()
    {
        // 80% of the cell width, the same ratio GameGridItem.Init uses for the font size.
        return _gridLayoutGroup.cellSize.x * 0.8f;
    }

    /// <summary>
    /// Returns only still-hidden cells holding c, so revealed letters are never offered again.
    /// </summary>
    public List<GameGridItem> GetTargetLetterPositions(char c)
    {
        List<GameGridItem> list = new List<GameGridItem>();
        for (int i = 0; i < _hiddenGameGridItemList.Count; i++)
        {
            GameGridItem item = _hiddenGameGridItemList[i];
            if (item.GetChar() == c)
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// For each letter, hangs a pooled flag on the cell and starts an endless yoyo: the flag
    /// rotates to zero over 4 s, the cell shakes 10 units each way with fades in between. Killing a
    /// sequence restores the cell position and returns its flag to the pool.
    /// </summary>
    public void ShowLastUnfinishedPuzzle(PuzzleItem puzzleItem)
    {
        _lastPuzzleAniamtionSequences.Clear();
        for (int i = 0, maxCount = puzzleItem.CharCount; i < maxCount; i++)
        {
            Vector2 position = puzzleItem.GetCharPosition(i);
            GameGridItem gameGridItem = _board[(int)position.x, (int)position.y];
            var gridItemTransform = gameGridItem.transform;
            DOTween.Kill(gridItemTransform);

            var oldPosition = gridItemTransform.localPosition;
            var sequence = DOTween.Sequence();
            _lastPuzzleAniamtionSequences.Add(sequence);

            var lastLetterFlag = GetLetterFlag();

            lastLetterFlag.Show(0);

            sequence.Append(lastLetterFlag.transform.DORotate(Vector3.zero, 4, RotateMode.Fast).OnComplete(() =>
            {
                lastLetterFlag.SetImageAplha(1);
            }));
            sequence.Append(gridItemTransform.DOLocalMoveX(oldPosition.x - 10, 0.2f).SetDelay(0.2f));
            lastLetterFlag.transform.SetParent(gridItemTransform);
            lastLetterFlag.Resize();
            sequence.Append(gridItemTransform.DOLocalMoveX(oldPosition.x + 10, 0.2f).OnComplete(() =>
            {
                lastLetterFlag.DoFade(0.2f);
            }));
            sequence.SetLoops(-1, LoopType.Yoyo).OnKill(() =>
            {
                gridItemTransform.localPosition = oldPosition;
                Store(lastLetterFlag);
            });
        }
    }
    /// <summary>
    /// Reuses a pooled flag when one is available; otherwise it creates one under
    /// QuestionMarkSpawn.
    /// </summary>
    UILetterFlag GetLetterFlag()
    {
        if (_questionMaskStack.Count > 0)
        {
            return _questionMaskStack.Pop();
        }

        GameObject go = Instantiate(PrefabLastLetter, QuestionMarkSpawn, false);
        return go.GetComponent<UILetterFlag>();
    }

    /// <summary>
    /// Moves the flag back under QuestionMarkSpawn so it stops following the cell before it is
    /// reused.
    /// </summary>
    void Store(UILetterFlag lastLetterFlag)
    {
        lastLetterFlag.transform.SetParent(QuestionMarkSpawn, false);
        _questionMaskStack.Push(lastLetterFlag);
    }

    /// <summary>
    /// Only playing sequences are killed; their OnKill callbacks put the cells and flags back.
    /// </summary>
    public void StopLastUnfinishedPuzzle()
    {
        for (int i = 0; i < _lastPuzzleAniamtionSequences.Count; i++)
        {
            Sequence sequence = _lastPuzzleAniamtionSequences[i];
            if (sequence.IsPlaying())
            {
                sequence.Kill();
            }
        }
    }
    /// <summary>
    /// Applies masks to every puzzle cell. Selecting mode covers hinted or found cells and marks
    /// the rest as waiting; default mode removes all masks. Shared cells are visited once per word
    /// and get the same mask each time.
    /// </summary>
    public void SetMode(GameBoardMode mode)
    {
        mGameBoardMode = mode;
        // The cell chosen before is unmarked on every mode change; only default mode forgets it.
        if (selectingGridItem != null)
        {
            selectingGridItem.SetMaskType(GameGridItemMaskType.NO_MASK);
        }

        if (mode == GameBoardMode.MODE_ITEM_SELECTING)
        {
            foreach (var kv in _dictionary)
            {
                PuzzleItem key = kv.Key;
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    GameGridItem gameGridItem = kv.Value[i];
                    if (gameGridItem.IsHinted() || gameGridItem.IsFound())
                    {
                        gameGridItem.SetMaskType(GameGridItemMaskType.COVER_MASK);
                    }
                    else
                    {
                        gameGridItem.SetMaskType(GameGridItemMaskType.WAITING_SELECT_MASK);
                    }
                }
            }



        }
        else if (mode == GameBoardMode.MODE_DEFAULT)
        {
            selectingGridItem = null;
            foreach (var kv in _dictionary)
            {
                PuzzleItem key = kv.Key;
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    GameGridItem gameGridItem = kv.Value[i];

                    gameGridItem.SetMaskType(GameGridItemMaskType.NO_MASK);
                }
            }

        }
    }
    /// <summary>
    /// Returns null before any pick and after a switch back to default mode.
    /// </summary>
    public GameGridItem GetSelectingItem()
    {
        return selectingGridItem;
    }
}
