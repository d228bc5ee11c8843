/*
 * Shows a Facebook login button with its coin reward while Facebook is enabled and the player is
 * not logged in, and checks again every 3 seconds. A click disables the button until the login
 * callback, which refreshes the button and grants the reward when the login succeeded and the
 * total login count is 1.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
using wordScape.UI.common;

[RequireComponent(typeof(Button))]
public class FBButton : MonoBehaviour
{
    private static readonly float INTERVAL_TIME = 3f;
    public MyProgressBar Progress;
    public GameObject firstLoginTips;
    public Text rewardCoinText;
    private float time = 0.0f;
    private Button _button;
    void Awake()
    {
        UpdateBtn();
    }

    private void Start()
    {
        _button = GetComponent<Button>();
    }

    private void Update()
    {
        time += Time.deltaTime;

        if (time > INTERVAL_TIME)
        {
            time = 0f;
            UpdateBtn();
        }
    }

    public void OnFacebookBtnClick()
    {
        _button.interactable = false;

        FacebookModel.Instance.Login((result) =>
        {
            _button.interactable = true;
            UpdateBtn();
            if (result && GameDataManager.getInstance().GetTotalLoginCount() == 1)
            {
                CoinRecorder.single.addcoin(FacebookModel.GetFacebookLoginRewardCoin(), firstLoginTips.transform, 0,
                    true);
            }
        });
    }


    /// <summary>
    /// The button is hidden by zero scale rather than deactivation, so Update keeps running and can
    /// show it again. When Facebook is disabled, nothing changes.
    /// </summary>
    private void UpdateBtn()
    {
        if (!GameStrady.getInstance().IsFacebookEnable())
        {
            return;
        }

        if(FacebookModel.Instance.IsLogin)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            rewardCoinText.text = FacebookModel.GetFacebookLoginRewardCoin().ToString();
            transform.localScale = Vector3.one;
            firstLoginTips.SetActive(GameDataManager.getInstance().GetTotalLoginCount() == 0);
        }
    }
}
