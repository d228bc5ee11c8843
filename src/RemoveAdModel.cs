/*
 * Counts full-screen ad showings once Init has subscribed to ADManager, counts reaching level 1 as
 * well, and shows the remove-ad dialog when the strategy accepts the count.
 */
using UnityEngine;
using wordScape.UI.dialog;
using valnoVex;
using Model;

public class RemoveAdModel : SingletonMono<RemoveAdModel>
{

	public void Init(){
		ADManager.Instance.OnFullScreenAdShowedHandler += HandleFullScreenAdShowed;
	}

	/// <summary>
	/// Runs after each full-screen ad.
	/// </summary>
	private void HandleFullScreenAdShowed(object sender, System.EventArgs args){
		CheckRemoveAdShouldShow();
	}

	public void CheckRemoveAdShouldShowAtGame(int level){
		if (level != 1) {
			return;
		}
		CheckRemoveAdShouldShow();
	}

	public void CheckRemoveAdShouldShow(){
		GameDataManager.getInstance().PlusFullScreenAdShowCount();
		bool isShow = GameStrady.getInstance().IsShowRemoveAdDialogWithCount(GameDataManager.getInstance().FullScreenAdShowCount) ;
		if(!isShow){
			return;
		}
		// The count goes up on every check but is saved only when the dialog is shown.
		GameDataManager.getInstance().SaveFullScreenAdShowCount();
		DialogManager.Instance.GetDialog<RemoveAdDialog>().Show();

	}
}
