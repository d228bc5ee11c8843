/*
 * Singleton that instantiates dialog prefabs under the scene's Canvas and keeps open dialogs in a
 * list, so the back button closes the most recently added one. Prefabs are loaded from Resources
 * by dialog class name, from a folder chosen by the current theme. They are cached per theme in
 * static dictionaries that persist across scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using valnoVex;

namespace wordScape.UI.dialog
{
	public class DialogManager:SingletonMono<DialogManager>
	{
		private static readonly Dictionary<string, GameObject> _dialogPrefabDictionary_DynamicTheme = new Dictionary<string, GameObject> ();
		private static readonly Dictionary<string, GameObject> _dialogPrefabDictionary_SpaceTheme = new Dictionary<string, GameObject> ();
		public List<Dialog> Dialogs = new List<Dialog> ();

		public bool HandlerBackBtnClick ()
		{
			// Returns false when nothing is open so the caller can handle back itself. Otherwise
			// it closes the last dialog, which leaves the list only if its Close reaches
			// base.Close.
			if (Dialogs.Count == 0)
			{
				return false;
			}
			Dialogs [Dialogs.Count - 1].Close ();
			return true;
		}

		/// <summary>
		/// Called only on a cache miss; Dictionary.Add throws on a duplicate name, so it must not
		/// run twice for the same type and theme.
		/// </summary>
		private static GameObject LoadDialogPrefab<T> () where T : Dialog
		{
			var name = typeof(T).Name;
			GameObject prefab;

			if(ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
			{
				prefab = Resources.Load ("wordScape/Prefabs/DynamicTheme/" + name) as GameObject;
				_dialogPrefabDictionary_DynamicTheme.Add (name, prefab);
			}
			else
			{
				prefab = Resources.Load ("wordScape/Prefabs/" + name) as GameObject;
				_dialogPrefabDictionary_SpaceTheme.Add (name, prefab);
			}

			return prefab;

		}

		public T GetDialog<T> () where T : Dialog
		{
			GameObject prefab;
			var name = typeof(T).Name;

			if(ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
			{
				if (_dialogPrefabDictionary_DynamicTheme.ContainsKey (name))
				{
					prefab = _dialogPrefabDictionary_DynamicTheme [name];
				} else
				{
					prefab = LoadDialogPrefab<T>();
				}
			}
			else
			{
				if (_dialogPrefabDictionary_SpaceTheme.ContainsKey (name))
				{
					prefab = _dialogPrefabDictionary_SpaceTheme [name];
				} else
				{
					prefab = LoadDialogPrefab<T>();
				}
			}
			var parentTransform = GameObject.Find ("Canvas").transform;
			var dialogGameObject = GameObject.Instantiate (prefab, parentTransform, false);
			var component = dialogGameObject.GetComponent<T> ();
			// The new dialog starts inactive and stretched to fill the Canvas with zero offsets;
			// the caller shows it.
			component.gameObject.SetActive (false);
			var rectTransform = component.GetComponent<RectTransform> ();
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
			// Joins the open list here, before Show; dialogs created without GetDialog register
			// through OnDialogCreate.
			Dialogs.Add (component);
			return component;
		}




		public void OnDialogDimiss (Dialog dialog)
		{
			Dialogs.Remove (dialog);
			Debug.Log (Dialogs.Count);
		}



		public void OnDialogCreate(Dialog dialog)
		{
			Dialogs.Add (dialog);
		}

		public void ClearAll ()
		{
			// Only empties the list; the dialogs themselves are not closed or destroyed.
			Dialogs.Clear ();
		}
	}
}
