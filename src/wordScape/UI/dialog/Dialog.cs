/*
 * Base for dialogs: Show only logs, while Close logs and removes the dialog from DialogManager's
 * open list; subclasses add display and teardown.
 */
using UnityEngine;
using valnoVex;

namespace wordScape.UI.dialog
{
	public class Dialog:MonoBehaviour
	{
		public virtual void Close ()
		{
			Debug.Log (GetType () + "close");

			SingletonMono<DialogManager>.Instance.OnDialogDimiss (this);

		}

		public virtual void Show ()
		{
			Debug.Log (GetType () + "Show");
		}
	}
}
