/*
 * Spinner for pending work: enabling activates it and spins it a full turn every 3 s without end,
 * and disabling hides it and kills its tweens without completing them.
 */
using DG.Tweening;
using UnityEngine;

namespace wordScape.UI.common
{
	public class MyProgressBar:MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
		}

		public void SetProgressState (bool enable)
		{
			gameObject.SetActive (enable);
			if (enable)
			{
				transform.DOLocalRotate (new Vector3 (0, 0, -360), 3f, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1);
			} else
			{
				transform.DOKill (complete: false);
			}
		}
	}

}
