/*
 * Decides what follows a billing dialog close and starts the remove-ad purchase. OnBillingClose
 * does one of three things: it dismisses, it opens a paid lucky wheel built from GameStrady's spin
 * reward, or it shows a reward video coin panel. A wheel spin leads to ShowRewardConfirmDialog,
 * which hands the reward and its message position to OnSpinRewardFirmAction. _handleBillingClose
 * ties two calls together: a wheel tap without enough coins clears it and reopens billing, so the
 * next OnBillingClose only dismisses and resets it instead of starting another wheel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Model;
using Model.Data;
using valnoVex;
using TORVONO;
using wordScape.UI.dialog;


public class BillingModel : valnoVex.Singleton<BillingModel>
{
    public Action<SpinReward> OnSpinRewardFirmAction;
    private bool _handleBillingClose = true;


    public void BuyRemoveAd()
    {
        UnityInAppsIntegration.THIS.BuyWordScapeProductID(WordScapeProductType.RemoveAd);
    }

    public void OnBillingClose()
    {
        if (!_handleBillingClose)
        {
            ShareClass.OnDialogDimiss();
            _handleBillingClose = true;
            return;
        }

        bool isInGame = GameStrady.getInstance().IsShowFreeCoin();
        if (!isInGame)
        {
            ShareClass.OnDialogDimiss();
            return;
        }

        bool isShowSpin = false;
        // Spin choice: in scene "Game" with no cached rewarded video, the wheel always shows. In
        // "Game" with a cached video, IsShowSpinReward decides. Any other scene never shows the
        // wheel and falls to the reward video branch.
        if (!ADManager.Instance.IsRewardedVideoCached && ShareClass.scen == "Game")
        {
            isShowSpin = true;
        }
        else if (ShareClass.scen == "Game")
        {
            isShowSpin = GameStrady.getInstance().IsShowSpinReward();
        }

        if (isShowSpin)
        {
            ShareClass.OnDialogDimiss();

            List<RewardData> rewardDatas;
            // The reward is picked before the wheel opens. rewardDatas fills with the wheel's full
            // list, and index is the pick's position in it, passed to Show and logged on spin.
            var realReward = GameStrady.getInstance().GetSpinReward(out rewardDatas);

            var dialog = DialogManager.Instance.GetDialog<MultiplyWheel>();
            FlurryAnalytics.Instance.LogEventWithParameters("LuckyWheelShow", CommonUtil.getDictionary("coin",
                GameDataManager.getInstance().GetCoins().ToString()));
            int spinRewardPrice = GameStrady.getInstance().GetSpinRewardPrice();
            int index = rewardDatas.IndexOf(realReward);
            dialog.Show(1, rewardDatas, index, () =>
                {
                    FlurryAnalytics.Instance.LogEventWithParameters("LuckyWheelSpin", CommonUtil.getDictionary("item",
                                                                        index.ToString()));
                    ShowRewardConfirmDialog(realReward);
                    dialog.Close();
                }, () =>
                {
                    FlurryAnalytics.Instance.LogEvent("LuckyWheelTap");
                    int myCoins = GameDataManager.getInstance().GetCoins();

                    // Equal coins are enough: with 50 coins and price 50 the spin starts and the
                    // balance becomes 0. CoinRecorder takes the negative amount when present;
                    // otherwise the stored balance is set directly.
                    if (myCoins >= spinRewardPrice)
                    {
                        SoundManager.Instance.playsound(SoundTyep.Btn_Click);
                        dialog.OnStartClick();
                        if (CoinRecorder.single != null)
                        {
                            CoinRecorder.single.addcoin(-spinRewardPrice, true);
                        }
                        else
                        {
                            GameDataManager.getInstance().SetCoins(myCoins - spinRewardPrice);
                        }
                    }
                    else
                    {
                        _handleBillingClose = false;
                        BillingDialog.single.Show(true);
                    }
                }, spinRewardPrice);
        }
        else
        {
            int rewardVideoTimes;
            bool isShow = RewardVideoModel.IsShowRewardVideo(out rewardVideoTimes);
            if (isShow)
            {
                Freepanl.Show(GameStrady.getInstance().GetRewardVideoCoins(), rewardVideoTimes);
            }
            else
            {
                ShareClass.OnDialogDimiss();
            }
        }
    }


    private void ShowRewardConfirmDialog(RewardData reward)
    {
        var dialog = DialogManager.Instance.GetDialog<RewardConfirmDialog>();

        dialog.Show(reward, (msgTransform) =>
        {
            // Null-checked, so with no subscriber the dialog still closes through RealClose.
            if (OnSpinRewardFirmAction != null)
            {
                OnSpinRewardFirmAction(new SpinReward()
                {
                    Reward = reward,
                    StartPosition = msgTransform.position
                });
            }
            dialog.RealClose();
        });
    }
}
