/*
 * Checks the quit panel's open and close tweens in a scene that holds only that component,
 * stepping the frames by hand.
 */
using UnityEngine;
using Xunit;

/// <summary>The engine stand-in's loop as the scenes use it.</summary>
public class EngineLoopTests : GameTest
{
    [Fact]
    public void QuitPanelScalesInOverTheTweenAndNoScalesItOutAndHidesIt()
    {
        Engine.RegisterScene("QuitPanelScene", typeof(quitPanl));
        Engine.LoadSceneNow("QuitPanelScene");
        Assert.Contains("no active quitPanl", Run("call quitPanl.NO"));   // saved hidden

        Run("call quitPanl!.quitbtn");
        var panel = Find<quitPanl>();
        // Right after opening and before any frame runs, the scale is already partway, and 15
        // frames bring it to 1.
        Assert.InRange(panel.body.localScale.x, 0.01f, 0.99f);
        Run("frames 15");
        Assert.Equal(1f, panel.body.localScale.x, 3);

        Run("call quitPanl.NO", "frames 15");
        Assert.Equal(0f, panel.body.localScale.x, 3);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Contains("no active quitPanl", Run("call quitPanl.NO"));
    }
}
