using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the word-find jobs rest on, and their branches.</summary>
public class WordFindRuleTests : WordFindTest
{
    // The 3x3 level (tier 1, guan 200): STAR and PLANE on tiles  E P L / N A A / S T R  (Ablock#0-8).
    void Play3x3() => Play(2, 0, finished0: 40);

    static Vector2 At(int tile) => Find<Ablock>(tile).position;

    [Fact]
    public void OnlyANeighbouringTileExtendsThePathAndGoingBackShortensIt()
    {
        Play3x3();
        var steps = new[] { ("press", 6, "S"), ("enter", 8, "S"), ("enter", 0, "S"), ("enter", 3, "SN"), ("enter", 6, "S"),
                            ("enter", 7, "ST"), ("enter", 4, "STA"), ("enter", 6, "STA") };
        foreach (var (how, tile, text) in steps)
        {
            Run(how + " Ablock#" + tile);
            Assert.Equal(text, Game.xianshiText.text);
        }
        Run("release");
        Assert.Empty(Ablock.AblocKs);
        Assert.All(Game.C_Value, v => Assert.Equal(" ", v));
    }

    [Fact]
    public void TilesAboveAFoundWordFallIntoItsGapsAndTheNextWordUsesThem()
    {
        Play3x3();
        Spell(6, 7, 5, 8);                              // STAR through the right-hand A
        Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 2), new Vector2(0, 2), new Vector2(1, 2) },
            new[] { 0, 1, 2, 3, 4 }.Select(At));
        Assert.False(Game.tishitext.activeSelf);
        Run("frames 40");
        Spell(1, 2, 4, 3, 0);                           // PLANE over the fallen tiles
        Assert.Equal("STARPLANE", string.Concat(Game.C_Value));
        Run("frames 70");
        Assert.Equal(1, PlayerPrefs.GetInt("finishnum1"));
    }

    [Fact]
    public void AWordThatLeavesNoWayToTheOtherWarnsStuckAndReatsetRestartsTheBoard()
    {
        Play3x3();
        Spell(6, 7, 4, 8);                              // STAR through the middle A: PLANE is cut off
        Assert.True(Game.tishitext.activeSelf);
        Run("frames 40", "call GameControl.Reatset", "frames 60");
        Assert.Equal(new Vector2(0, 0), At(0));
        Assert.All(Enumerable.Range(0, 9), i => Assert.False(Find<Ablock>(i).finish));
        Spell(6, 7, 5, 8);
        Assert.False(Game.tishitext.activeSelf);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(2, false)]
    public void AnInterstitialFollowsLevel21UnlessAdsAreRemovedAndTheNextLevelOpens(int hsales, bool shown)
    {
        Play(1, 0, finished0: 20);                      // ROSE on tiles S R / E O
        PlayerPrefs.SetInt("hsales", hsales);
        Spell(1, 3, 0, 2);
        Run("frames 600");
        Assert.Equal(shown, Logged("admob: interstitial YOUR_ADMOB_INTERSTITIAL_ID show"));
        Assert.Equal("LEVEL 2", Game.GuanTitleobj.text);
        Assert.Equal("DWNI", string.Concat(Enumerable.Range(0, 4).Select(i => Find<Ablock>(i).value)));
    }

    [Fact]
    public void AWheelOfferGoesToBillingAndPlayGoesOnWithoutHints()
    {
        Play(1, 9, finished0: 29);
        PlayerPrefs.SetInt("choujiang", 0);             // the wheel owes an offer
        Spell(3, 1, 0, 2);
        Run("frames 600", "call choujiang.Click", "frames 300", "call choujiang.get", "frames 30");
        int offer = Array.IndexOf(new[] { "x 75", "x 165", "x 465" }, Find<Offsales>().hint.text);
        Run("call Offsales.buy", "frames 60");
        Assert.True(Logged("billing: purchase com.crazy.letter.wordfind." + new[] { "chips4p", "chips8", "chips15p" }[offer] + " answered unpaid"));
        Assert.Equal(8, Hints);
        Assert.Null(Find<Offsales>());
        Assert.Null(Find<choujiang>());
        Run("call RatePanl.nexttime");
        Assert.False(Game.zhepanl.activeSelf);
        Assert.Equal("RNFE", string.Concat(Enumerable.Range(0, 4).Select(i => Find<Ablock>(i).value)));
    }

    [Theory]
    [InlineData(1, false)]                              // a replay clears nothing new
    [InlineData(0, true)]                               // already rated
    public void NoRatingPromptAfterAReplayOrOnceRated(int finished0, bool rated)
    {
        Play(0, 0, finished0);
        if (rated) PlayerPrefs.SetInt("rted", 1);
        Spell(1, 3, 0, 2);
        Run("frames 600");
        Assert.Null(Find<RatePanl>());
        Assert.Equal(1, PlayerPrefs.GetInt("finishnum0"));
    }

    [Theory]
    [InlineData(0, 11, false)]                          // today, past the ten minutes
    [InlineData(0, 5, true)]                            // today, within them
    [InlineData(2, 11, true)]                           // two days on: a new sale starts
    public void TheSaleBadgeShowsOnlyWithinItsTenMinutes(int daysAgo, int minutesAgo, bool shown)
    {
        Home(() =>
        {
            PlayerPrefs.SetString("Salesdate", DateTime.Now.AddDays(-daysAgo).ToShortDateString());
            PlayerPrefs.SetString("Salestime", DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyy-MM-dd HH:mm:ss"));
        });
        Assert.Equal(shown, Find<SpecialPanl>() != null);
    }

    [Theory]
    [InlineData(1, 2, 3, true)]                         // the next day goes on with the week
    [InlineData(1, 6, 0, true)]                         // after the seventh day the week starts again
    [InlineData(3, 4, 0, true)]                         // a missed day starts it again
    [InlineData(0, 4, 4, false)]                        // signed today already
    public void TheSignInWeekGoesOnDayByDay(int daysAgo, int signNum, int day, bool due)
    {
        Home(() =>
        {
            PlayerPrefs.SetString("date", DateTime.Now.AddDays(-daysAgo).ToShortDateString());
            PlayerPrefs.SetInt("signNum", signNum);
        });
        Assert.Equal((day, due), (PlayerPrefs.GetInt("signNum"), Find<StartControl>().Daily.activeSelf));
    }
}
