/*
 * Holds one clickable letter cell whose character stays hidden until the cell is hinted or found.
 * Its state only moves forward, from default to hinted to found. Clicks and reveals of Special or
 * FlyBonus cells are forwarded through static handlers that the board sets. A Special cell flashes
 * its stars until it is revealed, and SetMaskType shows at most one selection overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System;

public class GameGridItem : MonoBehaviour {

	public Sprite finishSprite;
	public Text charText;
	public Image Star;
	public GameObject StarRoot;
	public GameObject coverMask;
	public GameObject waitingSelectMask;
	public GameObject selectedMask;
	public ParticleSystem _ParticleSystem;

	public static readonly int state_hinted = 1;
	public static readonly int state_found = 2;

	private int _State;
	private readonly int state_default = 0;
	public Color FinishedColor = new Color32(0, 157, 230, 255);
	public Color HintColor = new Color(1, 1, 1, 0.5f);
  
	public static EventHandler<CharTypeFoundArgs> SpecialHandler;
	public static EventHandler<CharClickEventArgs> ClickAction;

	private char _char;
	private CharType _type;
  
	private object _lock = new object();

	/// <summary>
	/// Hides the text until a state change; stars take 70% of the cell and the font 80%.
	/// </summary>
	internal void Init(char value, float cellSize)
	{
		_char = value;
		charText.text = value.ToString();
		charText.enabled = false;
		foreach (RectTransform star in StarRoot.transform)
		{
			star.GetComponent<RectTransform>().sizeDelta = Vector2.one * cellSize * 0.7f;
		}
		charText.fontSize = (int)(cellSize * 0.8f);
		gameObject.GetComponent<Button>().onClick.AddListener(OnCharClick);
	}

	public void OnCharClick()
	{
		if (ClickAction != null)
		{
			Debug.Log("GameGridItem ClickAction");
			ClickAction(this, new CharClickEventArgs() { wordChar = _char });
		}

	}

	internal void SetSpecial()
	{
		if (_State != state_default)
		{
			return;
		}
		_type = CharType.Special;
		StarRoot.gameObject.SetActive(true);
		StartCoroutine(starFlashAnimation());
	}

	/// <summary>
	/// Ignored once the cell is hinted or found; only Special starts the star flash.
	/// </summary>
	internal void SetCharType(CharType charType)
	{
		if (_State != state_default)
		{
			return;
		}
		_type = charType;

		switch (_type)
		{
			case CharType.Default:
				break;
			case CharType.Special:
				StarRoot.gameObject.SetActive(true);
				StartCoroutine(starFlashAnimation());
				break;
			case CharType.FlyBonus:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Fades the star out and back in over 1 s each while the type stays Special; a type change
	/// ends the loop at its next check.
	/// </summary>
	private IEnumerator starFlashAnimation()
	{
		while (_type == CharType.Special)
		{
			Star.DOFade(0, 1);
			yield return new WaitForSeconds(1f);
			Star.DOFade(1, 1);
			yield return new WaitForSeconds(1f);
		}
	}

	private void OnDestroy()
	{
		StopCoroutine(starFlashAnimation());
		StopStarFlash();
	}

	public char GetChar()
	{
		return _char;
	}

	/// <summary>
	/// Lower states are ignored, so a found cell never drops back to hinted. A Special or FlyBonus
	/// type is reported once and reset to Default before the handler runs. Any state other than
	/// state_hinted takes the found branch.
	/// </summary>
	public void SetState(int state, bool restoreData = false)
	{
		if (state < _State)
		{
			return;
		}

		_State = state;

		lock (_lock)
		{
			if (_type == CharType.Special || _type == CharType.FlyBonus)
			{
				var specialType = _type;
				_type = CharType.Default;
				StopStarFlash();
				if (SpecialHandler != null)
				{
					SpecialHandler(this, new CharTypeFoundArgs() { charType = specialType, HintFound = (state == state_hinted) });
				}
			}
		}

		if (_State == state_hinted)
		{
			_State = state_hinted;
			charText.enabled = true;
			charText.color = HintColor;
		}
		else
		{
			charText.color = Color.white;
			if (!restoreData)
			{
				// Particles play only for live reveals, not when progress is restored.
				_ParticleSystem.Play();
			}
			_State = state_found;
			charText.enabled = true;
			setFinishedBg();
		}
	}

	private void StopStarFlash()
	{
		Star.DOKill();
        StarRoot.gameObject.SetActive(false);
    }

	private void setFinishedBg()
	{
		GetComponent<Image>().color = FinishedColor;
		if (finishSprite != null)
		{
			GetComponent<Image>().sprite = finishSprite;
		}
	}

	public bool IsHinted()
	{
		return _State == state_hinted;
	}

	internal bool IsFound()
	{
		return _State == state_found;
	}

	/// <summary>
	/// Turns on the one overlay matching the type, or none for NO_MASK; the cell's own Image shows
	/// only with NO_MASK or COVER_MASK.
	/// </summary>
	public void SetMaskType(GameGridItemMaskType type)
	{
		coverMask.SetActive(type == GameGridItemMaskType.COVER_MASK);
		waitingSelectMask.SetActive(type == GameGridItemMaskType.WAITING_SELECT_MASK);
		selectedMask.SetActive(type == GameGridItemMaskType.SELECTED_MASK);
		GetComponent<Image>().enabled = (type == GameGridItemMaskType.NO_MASK || type == GameGridItemMaskType.COVER_MASK);
	}
}
