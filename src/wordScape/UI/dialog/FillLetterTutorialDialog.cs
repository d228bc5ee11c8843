/*
 * Tutorial dialog that shows a message and closes only when a mouse release lands on
 * dismissObject. Show sets the text and callback, activates the dialog and sets ShareClass.Epanlf.
 * RealClose clears that flag, leaves DialogManager's list, runs the callback and destroys the
 * object. Close is overridden to do nothing, so DialogManager's back-button handling cannot
 * dismiss it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;


namespace wordScape.UI.dialog
{
	public class FillLetterTutorialDialog:Dialog
	{
		public Transform Content;
		public GameObject dismissObject;
		private GraphicRaycaster _graphicRaycaster;
		private EventSystem _eventSystem;
		public Action OnDimiss;
		public Text MsgText;


		void OnMouseUp ()
		{
			if (IsClickArea ())
			{
				RealClose ();
			}
		}

		bool IsClickArea ()
		{
			// Raycasts the Canvas's GraphicRaycaster at the mouse position and matches only
			// dismissObject itself; hits on its children do not count.
			PointerEventData mPointerEventData = new PointerEventData (_eventSystem);
			mPointerEventData.pressPosition = Input.mousePosition;
			mPointerEventData.position = Input.mousePosition;
			List<RaycastResult> list = new List<RaycastResult> ();
			Debug.Log ("Click count: " + list.Count);
			_graphicRaycaster.Raycast (mPointerEventData, list);
			foreach (RaycastResult uic in list)
			{
				if (uic.gameObject == dismissObject)
				{
					return true;
				}
			}
			return false;
		}

		void Awake ()
		{
			// Requires scene objects named Canvas and EventSystem.
			_graphicRaycaster = GameObject.Find ("Canvas").GetComponent<GraphicRaycaster>();
			_eventSystem = GameObject.Find ("EventSystem").GetComponent<EventSystem>();

		}

		public void Show (string msgText, Action onDimiss)
		{
			OnDimiss = onDimiss;
			MsgText.text = msgText;
			base.Show ();
			gameObject.SetActive (true);
			ShareClass.Epanlf = true;
		}


		private void RealClose ()
		{
			ShareClass.Epanlf = false;		
			base.Close ();
			transform.localPosition = Vector3.zero;
			if (OnDimiss != null)
			{
				OnDimiss.Invoke ();
			}
			Destroy (gameObject);
		}

		public override void Close ()
		{
			
		}
	}
}
