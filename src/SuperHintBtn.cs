/*
 * Shows how many super hints the player holds, with the price tip visible only when that count is
 * above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Model;

public class SuperHintBtn : MonoBehaviour {

    public GameObject priceTips;
    public Text priceText;

    private int _SuperHintCoin;

    public void Awake()
    {
        UpdatePrice();
    }

    /// <summary>
    /// Public, so callers can refresh the display after the count changes.
    /// </summary>
    public void UpdatePrice()
    {
        _SuperHintCoin = GameDataManager.getInstance().GetSuperHintCoin();
        priceText.text = _SuperHintCoin.ToString();
        priceTips.SetActive(_SuperHintCoin > 0);
    }
}
