/*
 * Feeds scripted phone replies (an en display language and a two-viewer JSON list), starts the
 * launcher and opens the viewer picker, then checks the row labels, the hover and chosen sprites,
 * the saved prefs and the request sent to the phone.
 */
using Phone;
using UnityEngine;
using Xunit;

public class ViewerPickerTests : LauncherTest
{
    private const string Picker = "CanvasRight/CardboardSelectBox";
    /// <summary>
    /// Two viewers whose ename values become the button labels under en; one sets only centerx, the
    /// other only centery.
    /// </summary>
    private const string Viewers = "{\"fovInfos\":[{\"cname\":\"甲\",\"ename\":\"Alpha\",\"fovx\":90,\"fovy\":90,\"centerx\":0.1},"
        + "{\"cname\":\"乙\",\"ename\":\"Beta\",\"fovx\":100,\"fovy\":95,\"centery\":0.2}],\"responseCode\":\"0\"}";

    [Fact]
    public void ChosenViewerIsSentSavedAndMarkedNextTime()
    {
        Run("phone unityGetDisplayLanguage en", "phone unityGetCardboardHmdList " + Viewers, "start", "open " + Picker, "frame");
        Assert.Equal(("Alpha", "Beta"), (TextAt(Picker + "/Content/#0/Button/Text"), TextAt(Picker + "/Content/#1/Button/Text")));
        Run("enter " + Picker + "/Content/#0/Button");
        Assert.Equal("cardboardHighlighted", SpriteAt(Picker + "/Content/#0/Button"));
        Run("click " + Picker + "/Content/#1/Button");
        string saved = EngineHost.Prefs["SetCardboardMsg"];
        Assert.Contains("\"ename\":\"Beta\"", saved);
        Assert.Equal("True", EngineHost.Prefs["SetCardboard"]);
        // Exactly one request is made, and it carries the same JSON stored under SetCardboardMsg.
        Assert.Equal("requestSetHmdTrackingCenter(" + saved + ")", Assert.Single(PhoneState.requests));
        Assert.False(Shown(Picker));
        // Reopening keeps two rows, not four, and marks the saved Beta row highlighted while Alpha
        // stays normal.
        Run("open " + Picker);
        Assert.Equal(2, At(Picker + "/Content").transform.childCount);
        Assert.Equal(("cardboardNormal", "cardboardHighlighted"), (SpriteAt(Picker + "/Content/#0/Button"), SpriteAt(Picker + "/Content/#1/Button")));
    }

    [Fact]
    public void NoListFromThePhoneOpensAnEmptyPicker()
    {
        // No unityGetCardboardHmdList reply is scripted here, so the picker still opens but with
        // no rows.
        Run("start", "open " + Picker);
        Assert.True(Shown(Picker));
        Assert.Equal(0, At(Picker + "/Content").transform.childCount);
    }
}
