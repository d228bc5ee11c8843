/*
 * Decides from the server-side update settings whether to show an update dialog and where its
 * button leads. CheckUpdate compares the bean's current version with the local version code read
 * in init, then branches on the bean's type. When no dialog appears, the finish handler runs at
 * once; otherwise it is handed to the dialog. In game, CheckUpdateOnGame counts played levels,
 * which OnGameSceneLoaded resets, and rechecks only for type 2.
 */
using System;
using UnityEngine;
using wordScape.UI.dialog;
using valnoVex;

namespace Model{
	public class UpdateModel:Singleton<UpdateModel>
	{
		private int _versionCode;
		private int _suggestShowUpdateCount;
		private int level_play_count;
		/// <summary>
		/// Every CheckUpdate call sets this, so an in-game check replaces it with null before the
		/// dialog receives it.
		/// </summary>
		private Action _finishHanlder;
		public UpdateModel ()
		{
			
		}

	    protected override void init(){
			_versionCode = CommonUtil.GetVersionCode ();
		}

		public void CheckUpdate(Action finishHandler, bool inGame = false){
			_finishHanlder = finishHandler;

			Model.Data.UpdateBean updateBean = GameStrady.getInstance ().UpdateBean;
			bool updateFinished = true;
			if (updateBean != null) {
				int type = updateBean.getType ();
				if (type != 0) {
					// Example: server version 12 and local version 10 give diffver 2; with
					// thresholds of 3 for must and 1 for suggest, only suggestUpdate is true.
					int diffver = updateBean.getCurrent_version () - _versionCode;
					bool forceUpdate = diffver > updateBean.diffver_must_update;
					bool suggestUpdate = diffver > updateBean.diffver_suggest_update;
					updateFinished = false;
					switch (type) {
					case 1:
						if (suggestUpdate || forceUpdate) {
							ShowUpdateDialog (forceUpdate, (bool yes) => {
								if (yes) {
									CommonUtil.OpenAppInMarket (CommonUtil.GetPackageName ());
								}
							});
						} else {
							updateFinished = true;
						}
						break;
					case 2:
						// While this instance lives, type 2 suggests at most suggest_times times,
						// and in game only when the level count equals suggest_playcnt exactly.
						bool shouldShowSuggestUpdateDialog = suggestUpdate && _suggestShowUpdateCount < updateBean.suggest_times && (!inGame || level_play_count == updateBean.suggest_playcnt);
						if (forceUpdate || shouldShowSuggestUpdateDialog) {
							level_play_count = 0;
							_suggestShowUpdateCount++;
							ShowUpdateDialog (forceUpdate, (bool yes) => {
								if (yes) {
									CommonUtil.OpenAppInMarket (CommonUtil.GetPackageName ());
								}
							});
						} else {
							updateFinished = true;
						}
						break;
					// Types 3 and 4 always force the dialog and open the store whichever button is
					// pressed.
					case 3:
						ShowUpdateDialog (true, (bool yes) => {
							CommonUtil.OpenAppInMarket (CommonUtil.GetPackageName ());
						});
						break;
					case 4:
						// With an empty app id no dialog is shown, so the flow goes on at once.
						if (!(string.IsNullOrEmpty (updateBean.getAnotherapp ()))) {
							ShowUpdateDialog (true, (bool yes) => {
								CommonUtil.OpenAppInMarket (updateBean.getAnotherapp ());
							});
						} else {
							updateFinished = true;
						}
						break;
					}
				}
			}

			if (updateFinished && finishHandler != null) {
				finishHandler ();
			}
		}

		private void ShowUpdateDialog(bool forceUpdate, Action<bool> buttonAction){
			Model.Data.UpdateBean updateBean = GameStrady.getInstance ().UpdateBean;
			string title;
			string content;
			switch (GameDataManager.getInstance ().languageType) {
			case LanguageType.US:
				title = updateBean.getTitle_us();
				content = updateBean.getContent_us();
				break;
			case LanguageType.DE:
				title = updateBean.getTitle_de();
				content = updateBean.getContent_de();
				break;
			default:
				title = updateBean.getTitle_us();
				content = updateBean.getContent_us();
				break;
			}

			// The server text uses #### to mark line breaks.
			content = content.Replace ("####", System.Environment.NewLine);
			UpdateDialog dialog = DialogManager.Instance.GetDialog<UpdateDialog> ();
			dialog.Show (title, content, forceUpdate, (bool yes) => {
				// Only a declined answer closes the dialog here; the button action runs for both
				// answers.
				if(!yes){
					dialog.Close();
				}
				buttonAction(yes);
			}, _finishHanlder);
		}

		public void OnGameSceneLoaded(){
			level_play_count = 0;
		}
		public void CheckUpdateOnGame(){
			level_play_count ++;
			Model.Data.UpdateBean updateBean = GameStrady.getInstance ().UpdateBean;
			if (updateBean != null && updateBean.getType () == 2) {
				CheckUpdate (null, true);
			}
		}
	}
}
