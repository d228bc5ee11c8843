/*
 * An update prompt built on SelectDialog's layout. A forced update hides the left button and the
 * close button and makes Close do nothing, so the dialog cannot be dismissed. Otherwise Close runs
 * the close action, shrinks and destroys the dialog, and reports to DialogManager directly without
 * calling base.Close.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

namespace wordScape.UI.dialog
{
  public class UpdateDialog : SelectDialog
  {
    public GameObject CloseBtn;

    private bool _forceUpdate;
    private Action _closeAction;

    public void Show(string title, string msg, bool forceUpdate, Action<bool> buttonAction, Action closeAction)
    {
      // The fields are set here because the base Show overload that fills them is not called, and
      // the right button keeps its prefab label.
      _buttonAction = buttonAction;
      _forceUpdate = forceUpdate;
      _closeAction = closeAction;
      TitleText.text = title;
      MsgText.text = msg;
      if (_forceUpdate)
      {
        LeftButton.transform.parent.gameObject.SetActive(false);
        CloseBtn.SetActive(false);
      }

      GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 670f);

      Show();
    }

    public override void Close()
    {
      if (_forceUpdate) return;

      if (null != _closeAction) _closeAction();
      transform.Find("Content").GetDialogDimissingAnimation().OnComplete(() => { Destroy(gameObject); });
      DialogManager.Instance.OnDialogDimiss(this);
    }
  }
}
