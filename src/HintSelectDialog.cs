/*
 * Shows a prompt while the player picks a board letter for a hint. Show moves the game board and
 * the super-hint button under this dialog and puts the board into item-selecting mode. Update then
 * polls the board every frame and swaps the prompt text when a selection appears or clears. Hide
 * returns both objects to their parents and to default mode, then runs the dismiss callback. The
 * showing flag is static and shared by every instance, so a second Show while one is open does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using valnoVex;

//  提示模式弹框
public class HintSelectDialog:MonoBehaviour
{
	/// <summary>
	/// Static, so IsShowing reports across all instances, and Update on any instance is idle while
	/// no dialog is shown.
	/// </summary>
	private static bool _IsShowing;

	public GameObject gameBoardParent = null;
	public GameObject gameBoard = null;
	public Text msg = null;
	public Transform superHintButtonParent = null;
	public Transform superHintButton = null;
	public GameObject cancelButton = null;
	public GameObject confirmButton = null;

	private GameBoard gameBoardScript;
	private bool hasSelectingItem = false;

	private Action mOnDismissAction = null;
	private string confirmYourChoiseString="Confirm your choice";
	private string chooseALetterString="Choose a letter";

	public void Update ()
	{
		if (_IsShowing == false)
		{
			return;
		}
		// Acts only on a change, when the board's selection state differs from the cached flag.
		// Cancel and confirm are turned on with the first selection and stay on when it clears;
		// only Show hides them again.
		if ((gameBoardScript.GetSelectingItem () != null) == hasSelectingItem)
		{
			return;
		}
		hasSelectingItem = !hasSelectingItem;

		if (hasSelectingItem)
		{
			msg.text = confirmYourChoiseString;
			cancelButton.SetActive (true);
			confirmButton.SetActive (true);
		} else
		{
			msg.text = chooseALetterString;
		}
	}

	private void Init ()
	{
		hasSelectingItem = false;
		confirmYourChoiseString = Language.LanguageService.Instance.GetStringByKey ("confirm_your_choise", "Confirm your choice");
		chooseALetterString = Language.LanguageService.Instance.GetStringByKey ("choose_a_letter", "Choose a letter");
		gameBoardScript = gameBoard.GetComponent<GameBoard> ();
	}

	public void Show (Action onDismissAction)
	{
		if (IsShowing ())
		{
			return;
		}
		_IsShowing = true;
		Init ();
		cancelButton.SetActive (false);
		confirmButton.SetActive (false);
		gameBoardScript = gameBoard.GetComponent<GameBoard>();
		mOnDismissAction = onDismissAction;
		superHintButton.SetParent (transform);
		// Board and button become children of this dialog while it is shown. Hide restores both
		// parents, and SetAsFirstSibling puts the board first among its original siblings.
		gameBoard.transform.SetParent (transform);
		msg.text = chooseALetterString;
		gameBoardScript.SetMode (GameBoardMode.MODE_ITEM_SELECTING);
		gameObject.SetActive (true);
		ShareClass.Epanlf = true;
	}

	public void Hide ()
	{
		_IsShowing = false;
		ShareClass.Epanlf = false;
		superHintButton.SetParent (superHintButtonParent);
		gameBoard.transform.SetParent (gameBoardParent.transform);
		gameBoard.transform.SetAsFirstSibling ();
		gameBoardScript.SetMode (GameBoardMode.MODE_DEFAULT);
		gameObject.SetActive (false);
		// The callback runs after the dialog is deactivated and the board is back in default mode.
		if (mOnDismissAction != null)
		{
			mOnDismissAction.Invoke ();
		}
	}
	public static bool IsShowing ()
	{
		return _IsShowing;
	}
}
