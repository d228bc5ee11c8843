/*
 * A two-button dialog. Show fills the title and message, hides a button when its label is null or
 * empty, stores the callback and pops in the Content child. OnButtonClick passes which button was
 * pressed as a bool and does not close. Close runs base.Close, then shrinks Content and destroys
 * the object.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

namespace wordScape.UI.dialog
{
  public class SelectDialog : Dialog
  {
    public Text TitleText;

    public Text MsgText;

    public Text RightButton;

    public Text LeftButton;

    protected Action<bool> _buttonAction;

    public void Show(string title, string msg, string leftButtonText, string rightButtonText,
      Action<bool> buttonAction)
    {
      TitleText.text = title;
      MsgText.text = msg;
      _buttonAction = buttonAction;

      // The labels are the Text children, so hiding their parent removes the whole button.
      if (string.IsNullOrEmpty(leftButtonText))
      {
        LeftButton.transform.parent.gameObject.SetActive(false);
      }
      else
      {
        LeftButton.text = leftButtonText;
      }

      if (string.IsNullOrEmpty(rightButtonText))
      {
        RightButton.transform.parent.gameObject.SetActive(false);
      }
      else
      {
        RightButton.text = rightButtonText;
      }

      Show();
    }

    public override void Show()
    {
      base.Show();
      gameObject.SetActive(true);
      // The child named Content must exist, or Find returns null here and in Close.
      transform.Find("Content").GetDialogShowingAnimation();
    }

    public void OnButtonClick(bool ok)
    {
      if (null != _buttonAction)
      {
        _buttonAction(ok);
      }
    }

    public override void Close()
    {
      base.Close();
      transform.Find("Content").GetDialogDimissingAnimation().OnComplete(() => { Destroy(gameObject); });
    }
  }
}
