/*
 * Sends launcher events to the message box canvas through Run scripts and checks which panels
 * show. It covers the mask and pointer raycasting across canvases, suppression after a poor
 * network, toasts, the firewall message's language, the event bus, a disabled manager, and the
 * cloud speed-up offer, success and failure boxes. It also checks the Wi-Fi warning, countdowns
 * when no controller is connected, and prefs that remember a choice.
 */
using Phone;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MessageBoxTests : LauncherTest
{
    private const string Box = "CanvasMessagebox/";

    private static bool Raycasting(string canvas)
    {
        // Reads the enabled flag of the canvas's ValrevioVR_GraphicRaycaster.
        return At(canvas).GetComponent<ValrevioVR_GraphicRaycaster>().enabled;
    }

    [Fact]
    public void MasksComeWithTheFirstPanelAndGoWithTheLast()
    {
        Run("headset connected 0 true", "start", "frame", "event CloudSpeedupDoing", "event ShowWifiMessageBox");
        Assert.True(Shown(Box + "Mask"));
        Assert.Equal((false, true), (Raycasting("CanvasLeft"), Raycasting("CanvasMessagebox")));
        // With two panels open, hiding one keeps the mask; it must go only when the success box,
        // the last one, is closed.
        Run("event HideWifiMessageBox");
        Assert.True(Shown(Box + "Mask"));
        Run("event CloudSpeedupSuccess", "click " + Box + "CloudSpeedUPSuccess/Bg/SureButton");
        Assert.False(Shown(Box + "Mask"));
        // While masked, only the message box canvas takes rays; after closing, the three other
        // canvases do and it does not.
        Assert.Equal((true, true, true, false), (Raycasting("CanvasLeft"), Raycasting("CanvasMiddle"), Raycasting("CanvasRight"), Raycasting("CanvasMessagebox")));
    }

    [Fact]
    public void PoorNetworkKeepsTheSpeedUpBoxesAway()
    {
        Run("start", "event ShowCloudSpeedup", "event PoorNetworkStatus");
        // After PoorNetworkStatus, every later speed-up and Wi-Fi event leaves its panel hidden
        // while the poor network panel stays.
        Run("event ShowCloudSpeedup", "event CloudSpeedupDoing", "event CloudSpeedupSuccess", "event CloudSpeedupFail true", "event ShowWifiMessageBox");
        Assert.True(Shown(Box + "PoorNetworkStatusPanel/Bg"));
        string[] kept = { "CanCloudSpeedUPUI/Bg", "CloudSpeedUPUI/Bg", "CloudSpeedUPSuccess/Bg", "CloudSpeedUPFail/Bg", "WifiMessageBox/BG" };
        Assert.All(kept, panel => Assert.False(Shown(Box + panel)));
    }

    [Fact]
    public void ExitAndUpgradeToastsShowTheirText()
    {
        Run("start", "event ExitNOLOHOME", "frame");
        Assert.True(Shown(Box + "ExitToast"));
        Assert.Equal("再按一次返回将退出NOLO HOME", TextAt(Box + "ExitToast"));
        Run("event UpgradeToastEvent", "frame");
        Assert.StartsWith("正在进行固件升级", TextAt(Box + "ExitToast"));
    }

    [Theory]
    [InlineData("en", "Please allow the following in the PC firewall: VRServer.exe")]
    [InlineData("zh_CN", "请在PC防火墙中允许以下程序：VRServer.exe")]
    public void FirewallMessageIsIntroducedInThePhonesLanguage(string language, string expected)
    {
        // The phone's display language decides the introduction, and the program name sent with
        // the event is appended.
        Run("phone unityGetDisplayLanguage " + language, "start", "event AndroidFireWallMsg VRServer.exe");
        Assert.True(Shown(Box + "FireWallMsgPanel/Bg"));
        Assert.Equal(expected, TextAt(Box + "FireWallMsgPanel/Bg/FireWallMsgPanelContent"));
    }

    [Fact]
    public void EventsReachTheirListenersUntilRemoved()
    {
        object heard = null;
        VALREVIO_Events.EventHandler listener = args => heard = args[0];
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.AndroidFireWallMsg, listener);
        VALREVIO_Events.Send(VALREVIO_Events.EventsType.AndroidFireWallMsg, "first");
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.AndroidFireWallMsg, listener);
        // After Remove, this send no longer reaches the listener, so heard keeps "first".
        VALREVIO_Events.Send(VALREVIO_Events.EventsType.AndroidFireWallMsg, "second");
        Assert.Equal("first", heard);
    }

    [Fact]
    public void ADisabledManagerNoLongerReacts()
    {
        Run("start");
        // The stub's enabled setter calls EngineHost.Refresh, and the manager is then expected to
        // ignore events.
        At("CanvasMessagebox").GetComponent<MessageBoxManager>().enabled = false;
        Run("event CloudSpeedupDoing");
        Assert.False(Shown(Box + "CloudSpeedUPUI/Bg"));
    }

    [Fact]
    public void TickedOfferIsSavedClosedAndNotOfferedAgain()
    {
        string check = Box + "CanCloudSpeedUPUI/Bg/Check/CheckButton";
        Run("headset connected 0 true", "start", "frame", "event ShowCloudSpeedup", "enter " + check);
        Assert.Equal("checkHov", SpriteAt(check + "/Image"));
        // The selected sprite must survive the pointer leaving, so the selection is shown apart
        // from the hover.
        Run("click " + check, "exit " + check);
        Assert.Equal("checkSelect", SpriteAt(check + "/Image"));
        Assert.Equal(Color.black, At(check + "/Text").GetComponent<Text>().color);
        Run("click " + Box + "CanCloudSpeedUPUI/Bg/SureButton");
        Assert.Equal("TRUE", EngineHost.Prefs["RememberCloudSpeedUp"]);
        Assert.False(Shown(Box + "CanCloudSpeedUPUI/Bg"));
        // The saved "TRUE" keeps a later offer from opening.
        Run("event ShowCloudSpeedup");
        Assert.False(Shown(Box + "CanCloudSpeedUPUI/Bg"));
    }

    [Theory]
    [InlineData("ShowCloudSpeedup", "CanCloudSpeedUPUI", "SureButtonTime/Text")]
    [InlineData("CloudSpeedupSuccess", "CloudSpeedUPSuccess", "SureButton/Text")]
    [InlineData("CloudSpeedupFail true", "CloudSpeedUPFail", "SureButton/Text")]
    public void WithoutAControllerTheBoxClosesAfterTenSeconds(string evt, string panel, string label)
    {
        // Without "headset connected" the box counts down: one frame before the event plus 90
        // after leaves "1s", and 15 more frames close it.
        Run("start", "frame", "event " + evt, "frame 90");
        Assert.True(Shown(Box + panel + "/Bg"));
        Assert.Equal("1s", TextAt(Box + panel + "/Bg/" + label));
        Run("frame 15");
        Assert.False(Shown(Box + panel + "/Bg"));
    }

    [Fact]
    public void FailureBoxRetriesOnlyInItsRetryForm()
    {
        string fail = Box + "CloudSpeedUPFail/Bg/";
        Run("headset connected 0 true", "start", "frame", "event CloudSpeedupFail true");
        Assert.Equal("Retry", TextAt(fail + "SureButton/Text"));
        Run("click " + fail + "SureButton");
        // The retry form's Sure button sends exactly this request.
        Assert.Equal("unityQuestChangeChanelTryAgain()", Assert.Single(PhoneState.requests));
        Run("event CloudSpeedupFail false");
        Assert.Equal("Got it", TextAt(fail + "SureButton/Text"));
        Assert.False(Shown(fail + "CloseButton"));
        // In the "Got it" form Sure sends nothing, as the single request checked at the end shows.
        Run("click " + fail + "SureButton", "event CloudSpeedupFail true");
        GlobalManager.isCloudSpeedUp = true;
        // Close in the retry form hides the box and clears isCloudSpeedUp without a request.
        Run("click " + fail + "CloseButton");
        Assert.False(Shown(fail.TrimEnd('/')));
        Assert.False(GlobalManager.isCloudSpeedUp);
        Assert.Single(PhoneState.requests);
    }

    [Fact]
    public void SuccessBoxReplacesTheSpeedUpBoxAndClosesOnItsButton()
    {
        string sure = Box + "CloudSpeedUPSuccess/Bg/SureButton";
        Run("headset connected 0 true", "start", "frame", "event CloudSpeedupDoing", "event CloudSpeedupSuccess");
        Assert.Equal((false, true), (Shown(Box + "CloudSpeedUPUI/Bg"), Shown(Box + "CloudSpeedUPSuccess/Bg")));
        // Set just before the click, so the click alone must clear it.
        GlobalManager.isCloudSpeedUp = true;
        Run("enter " + sure);
        Assert.Equal("sureHov", SpriteAt(sure));
        Run("click " + sure);
        Assert.False(Shown(Box + "CloudSpeedUPSuccess/Bg"));
        Assert.False(Shown(Box + "Mask"));
        Assert.False(GlobalManager.isCloudSpeedUp);
    }

    [Fact]
    public void ARepeatedSuccessLeavesTheOpenBoxAlone()
    {
        // The first success closes 105 frames after it arrives, only 55 after the repeat. The box
        // being gone shows that the repeat did not restart the countdown.
        Run("start", "frame", "event CloudSpeedupSuccess", "frame 50", "event CloudSpeedupSuccess", "frame 55");
        Assert.False(Shown(Box + "CloudSpeedUPSuccess/Bg"));
    }

    [Fact]
    public void WifiWarningIsOnlyFor24G()
    {
        // A 5G band gives neither the warning nor the mask.
        Run("phone unityGetWifiFrequency 5G", "headset connected 0 true", "start", "frame");
        Assert.False(Shown(Box + "WifiMessageBox/BG"));
        Assert.False(Shown(Box + "Mask"));
    }

    [Fact]
    public void DontRemindAgainIsKept()
    {
        string wifi = Box + "WifiMessageBox/BG/";
        Run("phone unityGetWifiFrequency 2.4G", "headset connected 0 true", "start", "frame");
        Assert.True(Shown(wifi.TrimEnd('/')));
        // Ticking "no more reminder" and then closing saves "TRUE", which keeps the warning away
        // after Restart.
        Run("click " + wifi + "NomoreReminderButton", "click " + wifi + "KnowsButton");
        Assert.Equal("TRUE", EngineHost.Prefs["VALREVIO_HOME_WIFI_MESSAGEBOX_REMIND"]);
        Assert.False(Shown(Box + "Mask"));
        Restart();
        Run("start", "frame");
        Assert.False(Shown(wifi.TrimEnd('/')));
    }

    [Fact]
    public void WifiWarningCountsDownWithoutAController()
    {
        // After 91 frames the warning shows its last second, and 15 more frames close it together
        // with the mask.
        Run("phone unityGetWifiFrequency 2.4G", "start", "frame 91");
        Assert.Equal("Shutdown in 1 seconds", TextAt(Box + "WifiMessageBox/BG/TimeClose"));
        Run("frame 15");
        Assert.False(Shown(Box + "WifiMessageBox/BG"));
        Assert.False(Shown(Box + "Mask"));
    }
}
