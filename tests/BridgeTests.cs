/*
 * Checks the bridge returned by VALREVIOAndroidMethodManager.GetInstance against PhoneState.
 * Requests are recorded in order, getters return what PhoneState.Set gave, and with
 * PhoneState.fail requests record nothing and each getter falls back to a fixed value. FileLoad
 * gets a write, overwrite, read and delete round trip.
 */
using Phone;
using UnityEngine;
using Xunit;

public class BridgeTests : LauncherTest
{
    private readonly VALREVIOAndroidMethodManager bridge = VALREVIOAndroidMethodManager.GetInstance();

    [Fact]
    public void RequestsReachThePhoneAndGettersAnswer()
    {
        bridge.RequestConnectPC("127.0.0.1", 8800, "Study");
        bridge.StartPCGame("g1", "steam://run/1");
        Assert.Equal(new[] { "requestConnectPc(127.0.0.1, 8800, Study)", "requestStartGame(g1, steam://run/1)" }, PhoneState.requests);
        // The name and IP come back from the last RequestConnectPC, not from the phone.
        Assert.Equal(("Study", "127.0.0.1"), (bridge.UnityCurrentConnectPCName(), bridge.UnityCurrentConnectIP()));
        PhoneState.Set("unityGetPhonePower", "80");
        Assert.Equal(80, bridge.unityGetPhonePower());
        PhoneState.Set("unityQueryQudao", "first");
        // The first answer is kept: after the phone's value changes to "second", the getter still
        // gives "first".
        bridge.UnityQueryQudao();
        PhoneState.Set("unityQueryQudao", "second");
        Assert.Equal("first", bridge.UnityQueryQudao());
    }

    [Fact]
    public void AFailingPhoneGivesEachGettersFallback()
    {
        PhoneState.fail = true;
        bridge.RequestReStartApp();
        Assert.Empty(PhoneState.requests);
        Assert.Equal("null", bridge.UnityGetWifiFrequency());
        Assert.Null(bridge.UnityGetQudao());
        Assert.Equal("zh", bridge.UnityGetDisplayLanguage());
        // The fallbacks expected are 1, 0 and false.
        Assert.Equal((1, 0, false), (bridge.unityGetHuaWeiSDKIsNormal(), bridge.unityGetUpdatePercent(1), bridge.unityGetFinalResult()));
    }

    [Fact]
    public void MainHandIsReadBackFromThePhone()
    {
        bridge.UpdateMainController(MainCtrlSetting.LeftHanded);
        Assert.Equal(MainCtrlSetting.LeftHanded, bridge.GetMainController());
        PhoneState.fail = true;
        // When the phone fails, the saved left hand is not read back and RightHanded is expected.
        Assert.Equal(MainCtrlSetting.RightHanded, bridge.GetMainController());
    }

    [Fact]
    public void FileLoadWritesOverwritesReadsAndDeletes()
    {
        string folder = Application.persistentDataPath;
        // A file that does not exist gives null rather than throwing.
        Assert.Null(FileLoad.LoadFile(folder, "config.json"));
        FileLoad.CreateOrWriteConfigFile(folder, "config.json", "first");
        FileLoad.CreateOrWriteConfigFile(folder, "config.json", "second");
        Assert.Equal("second", FileLoad.LoadFile(folder, "config.json"));
        FileLoad.DeleteFile(folder, "config.json");
        Assert.Null(FileLoad.LoadFile(folder, "config.json"));
    }
}
