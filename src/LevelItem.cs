/*
 * Holds one crossword-style level: its placed words (PuzzleItems), the grid size and the level
 * order, plus per-play state that JsonUtility does not serialize. Level data arrives as serialized
 * LevelItem and PuzzleItem objects; a fresh play copy starts with every NonSerialized field at its
 * default, so found flags, hints and bonus words start empty. Progress moves through
 * SetPuzzleFound, which also completes any word whose cells are all covered by found words, and
 * through per-letter hints on PuzzleItem. Chapeter and Package describe the chapter layout that
 * groups levels into packs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

[Serializable]
public class LevelItem : IComparable
{
    public string words;
    public List<PuzzleItem> PuzzleItems = new List<PuzzleItem>();
    public int rowLength;
    public int columnLength;
    public int order;
    [NonSerialized]
    public LanguageType Language;
    [NonSerialized]
    public double standardDeviation;
    [NonSerialized]
    public bool IsRestore;
    [NonSerialized]
    public char[,] charBoard;
    [NonSerialized]
    public List<string> finishedBonusWords = new List<string>();
    [NonSerialized]
    public List<string> BonusWordList = new List<string>();
    [NonSerialized]
    public string SpecialWord;
    /// <summary>
    /// Backing count for FoundCount; changed only through that property's setter.
    /// </summary>
    [NonSerialized]
    int _founCount;
    public LevelItem()
    { 
    }

	public LevelItem(string words , int order)
	{
		this.words = words;
		this.order = order;
	}

    /// <summary>
    /// Tallies every letter over all placed words; if any letter occurs at least 4 times one of
    /// those is picked at random, otherwise the most frequent letter wins. Example: words "TREE"
    /// and "EAT" give E=3, T=2, so no letter reaches 4 and 'E' is returned.
    /// </summary>
    public char GetFillLetter()
    {
        Dictionary<char, int> dic = new Dictionary<char, int>();
        for(int i = 0;i<PuzzleItems.Count;i++)
        {
            PuzzleItem item = PuzzleItems[i];
            for (int j = 0; j < item.puzzle.Length; j++)
            {
                char ch = item.puzzle[j];
                if(dic.ContainsKey(ch))
                {
                    dic[ch]++;
                }
                else
                {
                    dic.Add(ch, 1);
                }
            }
        }
        List<KeyValuePair<char, int>> list = dic.ToList();
        List<KeyValuePair<char, int>> list1 = list.Where(x => x.Value >= 4).ToList();
        if(list1.Count!=0)
        {
            KeyValuePair<char, int> pair = list1[UnityEngine.Random.Range(0, list1.Count)];
            return pair.Key;
        }
        // Sorts descending by count so index 0 holds the most frequent letter.
        list.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));
        return list[0].Key;
    }
    public void Add(PuzzleItem puzzle)
    {
        PuzzleItems.Add(puzzle);
    }
    #region interface IComparable
    /// <summary>
    /// Orders levels by their order field; the argument must be a LevelItem or the cast throws.
    /// </summary>
    public int CompareTo(object obj)
    {
        LevelItem other = (LevelItem)obj;
        return this.order - other.order;
    }
    #endregion
    /// <summary>
    /// Writes each word into a fresh rowLength x columnLength grid, stepping down rows for vertical
    /// words and across columns otherwise. Example: "CAT" horizontal at row 1, column 2 with no
    /// offset fills [1,2], [1,3], [1,4]. Crossing words write the same letter into shared cells,
    /// and cells no word covers stay '\0'.
    /// </summary>
    public char[,] GenCharBoard(int rowOffset = 0 , int columnOffset = 0)
    {
        charBoard = new char[rowLength, columnLength];
        for (int i = 0; i < PuzzleItems.Count; i++)
        {
            var puzzleItem = PuzzleItems[i];
            var word = puzzleItem.puzzle;
            var row = puzzleItem.row;
            var column = puzzleItem.column;

            var rowslide = puzzleItem.IsVertical() ? 1 : 0;
            var columnslide = puzzleItem.IsVertical() ? 0 : 1;

            var startRow = rowOffset + row;
            var startColumn = column + columnOffset;
            for (int j = 0; j < word.Length; j++)
            {
                charBoard[startRow + j * rowslide, startColumn + j * columnslide] = word[j];
            }
        }
        return charBoard;
    }
    public PuzzleItem GetPuzzleItem(string word)
    {
        for (int i = 0; i < PuzzleItems.Count; i++)
        {
            var item = PuzzleItems[i];
            // Matching ignores case under the current culture, so "cat" finds "CAT".
            if (string.Equals(item.puzzle, word, StringComparison.CurrentCultureIgnoreCase))
                return item;
        }
        return null;
    }
	/// <summary>
	/// Besides the exact match, reports through wordLenghtValid whether the guess is at least the
	/// right length for some word still unfinished; it is true on an exact match even if that word
	/// is already finished.
	/// </summary>
	public PuzzleItem GetPuzzleItem(string word, out bool wordLenghtValid)
	{

		wordLenghtValid = false;

		for (int i = 0; i < PuzzleItems.Count; i++)
        {
            var item = PuzzleItems[i];
            if (string.Equals(item.puzzle, word, StringComparison.CurrentCultureIgnoreCase))
			{
				wordLenghtValid = true;
                return item;
			}
			else if (item.puzzle.Length == word.Length && !item.IsFinished)
			{
  				wordLenghtValid = true;
			}
        }
        return null;
	}
    public int GetSpcialWordRewardCount()
    {
        // A SpecialWord containing any lowercase a-z letter earns 1; otherwise the reward is its
        // length, e.g. "SUN" gives 3.
        bool isMatch = System.Text.RegularExpressions.Regex.IsMatch(SpecialWord, "[a-z]");
        return isMatch ? 1 : SpecialWord.Length;
    }
    public int FoundCount
    {
        get
        {
            return _founCount;
        }
        // The assigned value is ignored: every assignment raises the count by exactly one, capped
        // at the number of words, so "FoundCount += 1" and "FoundCount = 0" both increment.
        set
        {
            _founCount = Math.Min( _founCount + 1,PuzzleItems.Count );
        }
    }

    public bool IsFinished
    {
        get
        {
            return FoundCount == PuzzleItems.Count;
        }
        private set
        {

        }
    }

	/// <summary>
	/// 标记单词找到
	/// </summary>
	/// <param name="puzzleItem"></param>
    public void SetPuzzleFound(PuzzleItem puzzleItem)
    {
        puzzleItem.SetFound();

        FoundCount += 1;

        List<valnoVex.Point> finished = new List<valnoVex.Point>();
        //已经找到的单词的点
        for (int i = 0; i < PuzzleItems.Count; i++)
        {
            if (!PuzzleItems[i].IsFinished)
                continue;
            int column = PuzzleItems[i].column;
            int row = PuzzleItems[i].row;
            for (int j = 0; j < PuzzleItems[i].puzzle.Length; j++)
            {
                // Points store column as x and row as y; the lookup below uses the same order.
                finished.Add(new valnoVex.Point(column, row));
                if (PuzzleItems[i].IsVertical())
                    row += 1;
                else
                    column += 1;
            }
        }

        for (int i = 0; i < PuzzleItems.Count; i++)
        {
            if (PuzzleItems[i].IsFinished)
                continue;
            int column = PuzzleItems[i].column;
            int row = PuzzleItems[i].row;
            bool result = true;
            int j;
            for (j = 0; j < PuzzleItems[i].puzzle.Length; j++)
            {
                if (finished.Find(k => k.x == column && k.y == row) == null)
                {
                    result = false;
                    break;
                }
                if (PuzzleItems[i].IsVertical())
                    row += 1;
                else
                    column += 1;
            }
            if (result)
            {
                PuzzleItems[i].SetFound();
                FoundCount += 1;
            }
        }
    }
    public bool IsSpecial(PuzzleItem puzzleItem)
    {
        return string.Equals(puzzleItem.puzzle, this.SpecialWord, StringComparison.CurrentCultureIgnoreCase);
    }
    public PuzzleItem GetSpecialPuzzleItem()
    {
        var word = valnoVex.SingletonMono<LevelManager>.Instance.GetSpecialWord(ShareClass.level);
        return GetPuzzleItem(word);
    }

    /// <summary>
    /// Picks the unfinished, not fully hinted word with the fewest hints, the earliest in the list
    /// on ties; returns null when none qualifies.
    /// </summary>
    internal PuzzleItem GetHintPuzzleItem()
    {
        PuzzleItem puzzle = null;
        int hintCount = int.MaxValue;
        for (int i = 0; i < PuzzleItems.Count; i++)
        {
            PuzzleItem item = PuzzleItems[i];
            if (item.IsFinished)
                continue;
            if (item.HintCount == item.puzzle.Length)
                continue;
            if (puzzle == null)
                puzzle = item;
            if (item.HintCount < hintCount)
            {
                hintCount = item.HintCount;
                puzzle = item;
            }
        }
        return puzzle;
    }
    public List<PuzzleItem> GetFinishedPuzzles()
    {
        return PuzzleItems.Where(item => item.IsFinished).ToList();
    }

    /// <summary>
    /// Fraction of found words, e.g. 2 of 5 gives 0.4; with no words float division gives NaN.
    /// </summary>
    public float GetFinishProgress()
    {
        return (float)this.GetFinishedPuzzles().Count / this.PuzzleItems.Count;
    }

    /// <summary>
    /// True only for the US language when exactly one word remains.
    /// </summary>
    public bool IsOnlyPuzzleLeft()
    {
        if (valnoVex.Singleton<Model.GameDataManager>.getInstance().languageType != LanguageType.US)
            return false;
        return this.FoundCount == this.PuzzleItems.Count - 1;
    }
}

/// <summary>
/// One word on the grid: its text, its start cell and a direction where 1 means vertical and any
/// other value horizontal.
/// </summary>
[Serializable]
public class PuzzleItem
{
    public string puzzle;
    public int row;
    public int column;
    public int direction;

    [NonSerialized]
    Vector2[] _charPositionList;
    /// <summary>
    /// 提示次数
    /// </summary>
    [NonSerialized]
    int _hintCount;
    [NonSerialized]
    public bool[] _hintArray;
    [NonSerialized]
    public bool[] _specialWordArray;
    /// <summary>
    /// 这个单词是否已经找到
    /// </summary>
    [NonSerialized]
    public bool IsFinished;
    public PuzzleItem()
    {

    }

    public PuzzleItem(string puzzle,int row,int column,int direction)
    {
        this.puzzle = puzzle;
        this.column = column;
        this.row = row;
        this.direction = direction;
    }
    /// <summary>
    /// 垂直的,列不变，行变
    /// </summary>
    /// <returns></returns>
    public bool IsVertical()
    {
        return this.direction == 1;
    }
    /// <summary>
    /// Cell positions are stored as Vector2(row, column), so x is the row, matching GetStartPoint.
    /// </summary>
    void InitCharPositionList()
    {
        this._charPositionList = new Vector2[puzzle.Length];
        var rowslide = IsVertical() ? 1 : 0;
        var columnslide = IsVertical() ? 0 : 1;

        for (int i = 0; i < puzzle.Length; i++)
        {
            _charPositionList[i] = new Vector2(row + i * rowslide, column + i * columnslide);
        }
    }
    public int CharCount
    {
        get
        {
            return this.puzzle.Length;
        }
    }
    public Vector2 GetCharPosition(int index)
    {
        if (_charPositionList == null)
        {
            InitCharPositionList();
        }
        return this._charPositionList[index];
    }
    public int HintCount
    {
        get
        {
            return _hintCount;
        }

        private set
        {
            _hintCount = value;
        }
    }
    /// <summary>
    /// Sized to the word on first access; index i is true once letter i has been hinted.
    /// </summary>
    public bool[] HintArray
    {
        get
        {
            return _hintArray ?? (_hintArray = new bool[puzzle.Length]);
        }

        private set
        {
           
        }
    }
    public bool[] SpecialWordArray
    {
        get
        {
            return _specialWordArray ?? (_specialWordArray = new bool[puzzle.Length]);
        }

        private set
        {

        }
    }
    public Vector2 GetStartPoint()
    {
        return new Vector2(row, column);
    }
    /// <summary>
    /// 标记为找到的单词
    /// </summary>
    public void SetFound()
    {
        IsFinished = true;
    }
    /// <summary>
    /// Returns the cell of the first unhinted letter; if every letter is hinted the index reaches
    /// the word length and the cell just past the end is returned.
    /// </summary>
    public Vector2 GetNextLetterPosition()
    {
        var rowslide = IsVertical() ? 1 : 0;
        var columnslide = IsVertical() ? 0 : 1;
        int i = 0;
        for (; i < HintArray.Length; i++)
        {
            if (!HintArray[i])
                break;
        }
        return new Vector2(row + i * rowslide, column + i * columnslide);
    }
    /// <summary>
    /// Repeated hints on the same index are ignored, so HintCount equals the number of distinct
    /// hinted letters.
    /// </summary>
    public void SetLetterHinted(int index)
    {
        if (HintArray[index])
            return;
        HintArray[index] = true;
        HintCount += 1;
    }
    public override string ToString()
    {
        return $"{puzzle}  row{row} column{column} direction{direction}";
    }
    internal void SetSpecialWordFound(int index)
    {
        if (SpecialWordArray[index])
            return;
        SpecialWordArray[index] = true;
    }

    /// <summary>
    /// Found words show in full; otherwise hinted letters show and the rest become '?', e.g. "CAT"
    /// with only index 1 hinted gives "?A?".
    /// </summary>
    public string GetText()
    {
        if (IsFinished)
        {
            return puzzle;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0 ; i < HintArray.Length ; i ++)
        {
            sb.Append(HintArray[i] ? puzzle[i].ToString() : "?");
        }
        return sb.ToString();
    }
}

[Serializable]
public class Chapeter
{
    public string ChapterName;
    /// <summary>
    /// Count in each Package is the number of levels it holds, used to assign consecutive level
    /// ranges.
    /// </summary>
    public Package[] Packages;
    public Chapeter()
    {
    }
}

[Serializable]
public class Package
{
    public string Name;
    public int Count;
    public Package()
    {
    }
}
