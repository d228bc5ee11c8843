/*
 * Hides this object on Start unless GameDataManager's IsShowTwoMode returns true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using valnoVex;
using Model;

public class BackBtnInStart : MonoBehaviour
{
	private void Start()
	{
		if (!GameDataManager.getInstance().IsShowTwoMode())
		{
			base.gameObject.SetActive(false);
		}
	}
}
