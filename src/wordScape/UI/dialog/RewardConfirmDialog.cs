/*
 * A reward popup. Show picks the icon by the reward type's numeric value, builds the text for each
 * type and shows the coin badge only for coin rewards. The button hands MsgText's transform to the
 * caller's action. The Close override does nothing, so the dialog stays until RealClose runs
 * base.Close, plays the dismiss tween and destroys the object.
 */
using System;
using DG.Tweening;
using Language;
using Model;
using Model.Data;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

namespace wordScape.UI.dialog
{
  public class RewardConfirmDialog : Dialog
  {
    public Text TitleText;

    public Text MsgText;
    protected Action<Transform> _btnAction;

    public Sprite[] RewardTypeSprites;

    public Image RewardTypeImage;
    public GameObject CoinReward;

    public RewardData _reward;

    public Transform Content;

    public void Show(RewardData reward, Action<Transform> btnAction)
    {
      _reward = reward;

      // RewardTypeSprites must be ordered to match the RewardType values, and must hold at least
      // one element more than the largest value used.
      RewardTypeImage.sprite = RewardTypeSprites[(int) reward.rewardType];
      bool showCoin = false;
      var content = string.Empty;
      switch (reward.rewardType)
      {
        case RewardData.RewardType.COIN:
          showCoin = true;
          // The coin text is the count with a plus sign, so 200 becomes "+200".
          content = "+" + reward.count;
          break;
        case RewardData.RewardType.HINT_SALE_TIME:
          content = string.Format(LanguageService.Instance.GetStringByKey("HalfPriceOfHint"), reward.count);
          break;
        case RewardData.RewardType.HINT:
          content = LanguageService.Instance.GetStringByKey("GetFreeHint");
          break;
      }

      if (showCoin)
      {
        CoinReward.transform.GetComponentInChildren<Text>().text = content;
      }
      else
      {
        MsgText.text = content;
      }

      // The coin badge is hidden by scale, not SetActive, and for other types its text keeps its
      // earlier value.
      CoinReward.transform.localScale = showCoin ? Vector3.one : Vector3.zero;

      _btnAction = btnAction;
      Show();
    }

    public override void Show()
    {
      base.Show();
      gameObject.SetActive(true);
      Content.GetDialogShowingAnimation();
    }

    public void OnButtonClick()
    {
      // Nothing closes here, so the action decides when to call RealClose.
      _btnAction(MsgText.transform);
    }

    public void RealClose()
    {
      base.Close();
      Content.GetDialogDimissingAnimation().OnComplete(()=>
      {
        Destroy(gameObject);
      });
    }


    public override void Close()
    {
    }
  }
}
