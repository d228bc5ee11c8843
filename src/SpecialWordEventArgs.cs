/*
 * Carries one letter's details with a word event: the puzzle item, the letter's transform, its
 * index, its character type and whether a hint found it. The shorter constructor leaves the puzzle
 * item null and the index 0.
 */
using UnityEngine;

public class SpecialWordEventArgs : System.EventArgs
{
	public PuzzleItem specialPuzzleItem;
	public Transform LetterTransform;
	public int index;
	public CharType TypeOfChar;

	public bool HintFound;

	public SpecialWordEventArgs(PuzzleItem specialPuzzleItem, Transform letterTransform, int index, CharType charType, bool hintFound)
	{
		this.specialPuzzleItem = specialPuzzleItem;
		this.LetterTransform = letterTransform;
		this.index = index;
		this.TypeOfChar = charType;
		this.HintFound = hintFound;
	}

	//专门把已经写成大字的字母拿出来
	public SpecialWordEventArgs(Transform letterTransform, CharType charType, bool hintFound)
	{
		this.LetterTransform = letterTransform;
		this.TypeOfChar = charType;
		this.HintFound = hintFound;
	}
}
