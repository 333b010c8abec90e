/*
 * Walks the user guide canvas through its steps with headset input, frames and direct calls, and
 * checks the skip dialog and a VR button's hover look. Step joins the names of every shown step,
 * so a test also notices two steps shown at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests : LauncherTest
{
    private const string Guide = "CanvasUserGuide/UserGuide/";

    private static string Step()
    {
        return string.Join(",", new[] { "StepWelcome", "StepRecenter", "StepTrigger", "StepTurnAround", "StepResetHeigh", "StepFinish" }.Where(s => Shown(Guide + s)));
    }

    [Fact]
    public void GuideGoesThroughEveryStepToTheEnd()
    {
        // The test expects exactly one entry in this after finishing or confirming a skip, and
        // none after a cancel.
        var ended = HeardEndUserGuide();
        Run("start", "open " + Guide.TrimEnd('/'), "frame 21");
        Assert.Equal("StepRecenter", Step());
        // Recentering needs the double-click system press on both controllers, each followed by a
        // frame.
        Run("headset press LeftController DoubleClickSystem down", "frame", "headset press RightController DoubleClickSystem down", "frame");
        Assert.Equal("StepTrigger", Step());
        Run("call UserGuideUI.ClickTriggerToNext", "frame");
        Assert.Equal("StepTurnAround", Step());
        // A left-hand menu double-click leaves the turn-around step in place; only the right one
        // moves on.
        Run("headset press LeftController DoubleClickMenu up", "frame");
        Assert.Equal("StepTurnAround", Step());
        Run("headset press RightController DoubleClickMenu up", "frame");
        Assert.Equal("StepResetHeigh", Step());
        // A base of 1.2 keeps the height step for two frames, and 1.5 moves on, so the threshold
        // lies between them.
        Run("headset base 1.2", "frame 2");
        Assert.Equal("StepResetHeigh", Step());
        Run("headset base 1.5", "frame");
        Assert.Equal("StepFinish", Step());
        Run("call UserGuideUI.ClickTriggerToFinish", "frame");
        Assert.Equal("StepWelcome", Step());
        // This pref holds "True", not the "TRUE" used by the message box prefs.
        Assert.Equal("True", EngineHost.Prefs["VALREVIO_HOME_USER_GUIDE_WITH_VALREVIO"]);
        Assert.Single(ended);
    }

    [Fact]
    public void SkipAsksFirstAndCancelGoesBack()
    {
        var ended = HeardEndUserGuide();
        Run("start", "open " + Guide.TrimEnd('/'), "frame", "call UserGuideUI.OnClickSkipButton", "enter " + Guide + "SkipWindows/SkipCancelButton");
        Assert.Equal("guideHover", SpriteAt(Guide + "SkipWindows/SkipCancelButton"));
        Run("click " + Guide + "SkipWindows/SkipCancelButton");
        Assert.Equal((true, false), (Shown(Guide + "SkipButton"), Shown(Guide + "SkipWindows")));
        Assert.Equal("guideNormal", SpriteAt(Guide + "SkipWindows/SkipCancelButton"));
        Assert.Empty(ended);
        Run("call UserGuideUI.OnClickSkipButton", "click " + Guide + "SkipWindows/SkipSureButton");
        Assert.Equal("True", EngineHost.Prefs["VALREVIO_HOME_USER_GUIDE_WITH_VALREVIO"]);
        Assert.Single(ended);
    }

    [Fact]
    public void VRButtonHighlightsWhileHovered()
    {
        Run("start", "frame", "enter CanvasLeft/SettingsButton");
        Assert.Equal("settingsHov", SpriteAt("CanvasLeft/SettingsButton"));
        // The test computes 121 / 255f just as the stub's Color32 to Color conversion does, so
        // exact float equality holds.
        Assert.Equal(121 / 255f, At("CanvasLeft/SettingsButton/Text").GetComponent<Text>().color.g);
        Run("exit CanvasLeft/SettingsButton");
        Assert.Equal("settingsNor", SpriteAt("CanvasLeft/SettingsButton"));
        Assert.Equal(Color.white, At("CanvasLeft/SettingsButton/Text").GetComponent<Text>().color);
    }
}
