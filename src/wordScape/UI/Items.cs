/*
 * Holds three small UI components. TreeImage copies the current growth sprite from TreeGrowth to
 * the tree and its optional shadow, and exposes its instance statically. UIBonusItem draws one
 * reward as an icon and a count. UIRewardVideo shows, counts down and hides a free-hint video
 * button based on RewardVideoModel.
 */
using System.Collections;
using System.Collections.Generic;
using Model;
using Model.Data;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

namespace wordScape.UI
{
	public class TreeImage:MonoBehaviour
	{
		public Image Tree;
		public Image TreeShadow;

		/// <summary>
		/// Set in Start and cleared in OnDestroy, so it points to the last started instance, or is
		/// null after that one is destroyed.
		/// </summary>
		public static TreeImage INSTANCE;
		void Start ()
		{
			INSTANCE = this;
			UpdateImage ();
		}

		void OnDestroy ()
		{
			INSTANCE = null;
		}

		public void UpdateImage ()
		{
			var sp = TreeGrowth.single.Growsprite ();
			Tree.sprite = sp;
			if (TreeShadow != null)
			{
				TreeShadow.sprite = sp;
			}
		}
	}

	public class UIBonusItem:MonoBehaviour
	{
		private Image BonusImage;
		private Text BonusItemText;

		public Sprite[] BonusSprites;

		public void Show (RewardData reward)
		{
			// Looked up on every Show; the first Image and Text on this object or its children are
			// used.
			BonusImage = GetComponentInChildren<Image> ();
			BonusItemText = GetComponentInChildren<Text> ();
			string text;
			// Example: a HINT_SALE_TIME reward with count 30 shows "30 Mins", and any other type
			// with count 3 shows "x 3".
			if (reward.rewardType == RewardData.RewardType.HINT_SALE_TIME)
			{
				text = reward.count + " Mins";
			} else
			{
				text = "x " + reward.count;
			}
			BonusItemText.text = text;
			// BonusSprites is indexed by the numeric reward type, so its order must match the
			// enum.
			BonusImage.sprite = BonusSprites [(int)reward.rewardType];
		}
	}

	/// <summary>
	/// 首页免费提示
	/// </summary>
	public class UIRewardVideo:MonoBehaviour
	{
		public Button Btn;
		public Text LeftTimeText;
		public GameObject LeftTimeTextBg;

		private Coroutine countingCoroutine;

		void Start ()
		{
			Btn.onClick.AddListener (() =>
			{
				// Hides the button right after requesting the video; it comes back only on a later
				// RefreshButton.
				SingletonMono<ADManager>.Instance.ShowRewardedVideo("icon");
				Hide ();
			});
		}

        public void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                RefreshButton();
            }
        }

		public void RefreshButton()
        {
            int timeLeft;
			// timeLeft is in seconds; zero means the button can be used now.
			var isShow = RewardVideoModel.IsShowRewardVideo (out timeLeft);
            if (isShow)
            {
                Show(timeLeft);
            }
            else
            {
                Hide();
            }
        }

		private void Show (int leftTime)
		{
			if (leftTime == 0)
			{
				SetEnbale (true);
			} else
			{
				SetEnbale (false);
				// A nonzero time disables the button and restarts the countdown, replacing any one
				// already running.
				if (countingCoroutine != null)
				{
					StopCoroutine (countingCoroutine);
				}
				countingCoroutine = StartCoroutine (TimeActor (leftTime));

			}
		}

		private void SetEnbale (bool enable)
		{
			// Visibility is handled through scale rather than activation, so the countdown
			// coroutine on this object keeps running; Hide sets the scale to zero.
			transform.localScale = Vector3.one; 
			Btn.interactable = enable;
			LeftTimeText.gameObject.SetActive (!enable);
			if (LeftTimeTextBg != null)
			{
				LeftTimeTextBg.SetActive (!enable);
			}
		}

		IEnumerator TimeActor (int timeLeft)
		{
			// Example: 3 shows 3, 2 and 1 for a second each, then enables the button.
			while (timeLeft > 0)
			{
				LeftTimeText.text = CommonUtil.ConvertToTimeStr (timeLeft);
				timeLeft--;
				yield return new WaitForSeconds (1);
			}
			SetEnbale (true);
		}

		private void Hide ()
		{
			if (countingCoroutine != null)
			{
				StopCoroutine (countingCoroutine);
			}
			transform.localScale = Vector3.zero; 
		}
	}
}
