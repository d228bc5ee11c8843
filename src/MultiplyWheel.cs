/*
 * Shows a reward-wheel dialog. Show selects the visible variant, fills the WheelRewardLayout with
 * rewards and wires the spin button. A click runs the caller's handler, or otherwise spins to the
 * chosen index and calls the spun action one second after the wheel stops. Both close paths scale
 * the content to zero over 0.3 s before destroying the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Model;
using Model.Data;
using UnityEngine;
using UnityEngine.UI;
using wordScape.UI;
using wordScape.UI.dialog;
using valnoVex;

public class MultiplyWheel : Dialog
{

	[HideInInspector]
	public Action<int> multipilerCallback;

	public WheelRewardLayout wheelRewardLayout;
	public Button spinBtn;
	public ShowHideView showHideView;
	public Animator wheelAnimator;
	int _selectedIndex;
	Action _onSpinedAction;

	public GameObject[] ShowTypeGameObjects;

	public Transform Content;

	public GameObject PriceItem;

	public Action cancelAction;

	public enum MultiplyWheelType
	{
		x10,
		x30
	}

	long win;

	public void Setup(long win)
	{
		this.win = win;
	}

	MultiplyWheelType type;

	public void SetType(MultiplyWheelType type)
	{
		this.type = type;
	}

	private BuyFlow buyFlow = new BuyFlow();

	private class BuyFlow
	{
		public MultiplyWheelType type;

		private Action allowSpinCallback;

		public void Setup(Action allowSpinCallback, MultiplyWheelType type)
		{
			this.type = type;
			this.allowSpinCallback = allowSpinCallback;
		}

		public void Buy()
		{
		}

		private void OnCancelClick()
		{
		}

		private void OnBuySuccess(long coins, int vip, string purchaseId)
		{
			allowSpinCallback();
		}
	}

	public void Show(int showType, List<RewardData> rewardList, int selectedIndex, Action onSpinedAction,
		Action onClickAction = null, int price = 0)
	{
		for (int i = 0; i < ShowTypeGameObjects.Length; i++)
		{
			ShowTypeGameObjects[i].SetActive(i == showType);
		}

		// The price label is shown only for showType 1, but its text is set for every type.
		PriceItem.SetActive(showType == 1);
		PriceItem.transform.GetComponentInChildren<Text>().text = price.ToString();

		_onSpinedAction = onSpinedAction;
		_selectedIndex = selectedIndex;

		// Passes the current type, so SetType must be called before Show for it to reach BuyFlow.
		buyFlow.Setup(OnPurchaseSuccess, type);

		wheelRewardLayout.RewardList = rewardList;
		wheelRewardLayout.UpdateContent();
		spinBtn.interactable = true;

		spinBtn.onClick.AddListener(() =>
		{
			// A positive price counts the click as a paid spin before the click is handled.
			if (price > 0)
			{
				GameDataManager.getInstance().AddPayForSpinTimes();
			}

			if (onClickAction != null)
			{
				onClickAction();
			}
			else
			{
				OnStartClick();
			}
		});
		gameObject.SetActive(true);
		AnimationUtil.GetDialogShowingAnimation(Content).Play();
	}

	public void CancelClose()
	{
		base.Close();
		// cancelAction runs only after the scale-down ends and destruction is requested.
		Content.DOScale(0,0.3f).OnComplete(() =>
		{
			Destroy(this.gameObject);
			if (cancelAction != null)
			{
				cancelAction();
			}
		}); 
	}
	
	public override void Close()
	{
		base.Close();
		Content.DOScale(0,0.3f).OnComplete(() =>
		{
			Destroy(this.gameObject);
		}); 

	}

	public void OnStartClick()
	{
		spinBtn.interactable = false;
		wheelRewardLayout.TurnWheel(_selectedIndex);
		// Assigning the handler after TurnWheel starts still works, because completion is only
		// detected in a later Update.
		wheelRewardLayout.onTurnComplete = (i) =>
		{
			DelayInvoke(1f, _onSpinedAction);
		};
		buyFlow.Buy();
	}

	public void OnPurchaseSuccess()
	{
		spinBtn.onClick.RemoveListener(OnPurchaseSuccess);
		wheelRewardLayout.TurnWheel();
	}

	void OnMulComplete(int mul)
	{
		DelayInvoke(0.5f, () =>
		{
			showHideView.onHide = () =>
			{
				if (multipilerCallback != null)
				{
					multipilerCallback(mul);
				}
			};
			Hide();
		});
	}

	void Hide()
	{
		wheelAnimator.Play("MultiplierHide");
		// The view hides 1.3 s after the animation starts, so onHide, and with it the multiplier
		// callback, fires only then.
		DelayInvoke(1.3f, showHideView.Hide);
	}

	/// <summary>
	/// Checks ancestors only, not this object, because Unity refuses to start coroutines on an
	/// inactive hierarchy.
	/// </summary>
	public bool InActiveNode()
	{
		for (Transform tf = transform.parent; tf != null; tf = tf.parent)
		{
			if (!tf.gameObject.activeSelf)
				return false;
		}

		return true;
	}

	public Coroutine DelayInvoke(float delay, Action action)
	{
		if (InActiveNode())
		{
			return StartCoroutine(_DelayInvoke(delay, action));
		}

		// When an ancestor is inactive the action never runs and callers get null.
		return null;
	}

	protected IEnumerator _DelayInvoke(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		if (action != null)
			action();
	}
}
