/*
 * Shows the fill-letter price from GameStrady, with the price tip visible only once the
 * fill-letter tutorial has been shown. Update polls that flag each frame and toggles the tip only
 * when it changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Model;


public class FillLetterButton : MonoBehaviour {

    public GameObject priceTips;
    public Text priceText;

    private int _Coin;
    private bool showPrice = false;

    public void Awake()
    {
        _Coin = GameStrady.getInstance().GetFillLetterPrice();
        priceText.text = _Coin.ToString();
        showPrice = GameDataManager.getInstance().IsFillLetterTutorialShowed();
        priceTips.SetActive(showPrice);
    }

    public void Update()
    {
        if (GameDataManager.getInstance().IsFillLetterTutorialShowed() != showPrice)
        {
            showPrice = !showPrice;
            priceTips.SetActive(showPrice);
        }
    }
}
