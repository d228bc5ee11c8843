/*
 * Tests rules carried by the game's own classes through the calls the game makes: the weighted
 * daily reward, text lookup with its fallbacks, and letters covered by an image that takes
 * raycasts. Each test starts on the home scene after booting.
 */
using System.Collections.Generic;
using System.Linq;
using Language;
using Model;
using Model.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the project's own added classes carry, through the code that calls them.</summary>
public class OwnClassesTests : GameTest
{
    public OwnClassesTests()
    {
        Boot();
        Run("frames 120");
    }

    [Fact]
    public void DailyRewardIsDrawnByWeightAndNeverAnItemOfWeightZero()
    {
        var draws = new List<int>();
        // The strategy is read from a private field so that both kinds of user can be given the
        // same three rewards.
        var strategy = (StrategyBean)typeof(GameStrady).GetField("_strategy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameStrady.getInstance());
        // Item i gets count i and weight 0, 0.25 or 0.75, so count 0 must never be drawn and count
        // 2 should come about three draws in four.
        foreach (var user in new[] { strategy.getPay_user(), strategy.getNopay_user() })
            user.setDaily_reward(new[] { 0.0, 0.25, 0.75 }.Select((p, i) => new StrategyBean.UserBean.DailyRewardBean { type = "coin", num = i, prob = p }).ToList());
        for (int i = 0; i < 4000; i++) draws.Add(GameStrady.getInstance().GetDailyReward(out _).count);

        Assert.DoesNotContain(0, draws);
        // The band from 0.70 to 0.80 around 0.75 leaves room for chance over 4000 draws.
        Assert.InRange(draws.Count(n => n == 2) / 4000.0, 0.70, 0.80);
    }

    [Fact]
    public void TextsComeFromTheGermanTableAndFallBackToTheDefaultThenTheKey()
    {
        Run("call StartController.play", "frames 120", "call GameHelper#1.skip", "frames 30");
        Assert.Contains("HintSelectDialog/msg: Choose a letter", Run("call GameController.OnSelectHintButtonClick", "show"));

        GameDataManager.getInstance().languageType = LanguageType.DE;
        Run("call GameController.OnSelectHintButtonClick", "call GameController.OnSelectHintButtonClick");
        Assert.Contains("HintSelectDialog/msg: Wähle einen Buchstaben", Run("show"));
        Assert.Equal("Fallback", LanguageService.Instance.GetStringByKey("no such key", "Fallback"));
        Assert.Equal("no such key", LanguageService.Instance.GetStringByKey("no such key"));
    }

    [Fact]
    public void ALetterUnderAPanelTakesNoPress()
    {
        Run("call StartController.play", "frames 120", "call GameHelper#1.skip", "frames 30");
        var letter = Find<LetterBtn>(0);
        // Each added Image is enabled and a raycast target, so the raycaster reports the wheel and
        // the object above it as hit graphics.
        var cover = new[] { letter.transform.parent, letter.transform.parent.parent }.Select(t => t.gameObject.AddComponent<Image>()).ToList();

        Run("press LetterBtn#0");
        // With the outer image in place, the press reaches no letter.
        Assert.Empty(LetterBtn.keys);
        Run("release", "frames 10");

        cover[1].enabled = false;                     // the letter and the wheel under it only
        Run("press LetterBtn#0");
        // With only the wheel's image left, the press registers the letter.
        Assert.Equal(new[] { letter }, LetterBtn.keys);
    }
}
