/*
 * Displays a bonus word and its coin reward with a leading plus sign, and positions itself by
 * anchored position.
 */
using DG.Tweening;
using valnoVex;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardBonusWord : MonoBehaviour
{
	public void setposition(Vector2 v)
	{
		base.GetComponent<RectTransform>().anchoredPosition = v;
	}

	internal void Show(string bonusWord, int coin)
	{
		this.BonusWordText.text = bonusWord;
		this.BounsCoin.text = string.Format("+{0}", coin);
	}

	public Text BonusWordText;

	public Text BounsCoin;
}
