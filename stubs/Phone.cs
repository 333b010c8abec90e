// Stand-in for the phone's Java side (a host, not rebuilt), reached only through AndroidJavaClass:
// UnityPlayer, PivotEngine and HomeCore. A getter answers what the host set under its own Java
// name (PhoneState.Set) or what an earlier request left there; every request is remembered and
// logged.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Phone
{
    public static class PhoneState
    {
        public static bool fail;
        public static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static readonly List<string> requests = new List<string>();

        public static void Set(string name, string value)
        {
            values[name] = value;
        }

        public static void Clear()
        {
            fail = false;
            values.Clear();
            requests.Clear();
        }

        internal static string Get([CallerMemberName] string name = null)
        {
            return values.TryGetValue(name, out string value) ? value : null;
        }

        internal static void Request(object[] args, [CallerMemberName] string name = null)
        {
            string request = name + "(" + string.Join(", ", args) + ")";
            requests.Add(request);
            Console.WriteLine("[phone] " + request);
        }
    }

    public class UnityPlayer
    {
        /// <summary>
        /// In this stub currentActivity is a plain object, unlike Unity's UnityPlayer, whose
        /// currentActivity holds the running Android Activity.
        /// </summary>
        public static object currentActivity = new object();
    }

    public class HomeCore
    {
        private static readonly HomeCore instance = new HomeCore();

        public static HomeCore getInstance(object activity) { return instance; }
        public string getDataapk() { return PhoneState.Get(); }
        public string getUserInfo() { return PhoneState.Get(); }
        public void startGame(string packageName) { PhoneState.Request(new object[] { packageName }); }
    }

    public class PivotEngine
    {
        private static readonly PivotEngine instance = new PivotEngine();

        public static PivotEngine getInstance(object activity) { return instance; }

        private static int Number(string value) { return value == null ? 0 : int.Parse(value); }

        public void requestConnectPc(string pcIp, int port, string pcname)
        {
            PhoneState.Request(new object[] { pcIp, port, pcname });
            PhoneState.Set("unityCurrentConnectIP", pcIp);
            PhoneState.Set("unityCurrentConnectPCName", pcname);
        }

        public void requestDisConnectPc(string pcIp, int port)
        {
            PhoneState.Request(new object[] { pcIp, port });
            PhoneState.values.Remove("unityCurrentConnectIP");
            PhoneState.values.Remove("unityCurrentConnectPCName");
        }

        public void unityUpdateMainHand(int hand)
        {
            PhoneState.Request(new object[] { hand });
            PhoneState.Set("unityGetMainHand", hand.ToString());
        }

        public void requestStartGame(string gameKey, string url) { PhoneState.Request(new object[] { gameKey, url }); }
        public void requestStopGame(string gameKey) { PhoneState.Request(new object[] { gameKey }); }
        public void returnLauncher() { PhoneState.Request(new object[0]); }
        public void requestFreshGameList() { PhoneState.Request(new object[0]); }
        public void requestReStartApp() { PhoneState.Request(new object[0]); }
        public void requestSetHmdTrackingCenter(string json) { PhoneState.Request(new object[] { json }); }
        public void unityQuestChangeChanelTryAgain() { PhoneState.Request(new object[0]); }
        public void unityExitHome() { PhoneState.Request(new object[0]); }
        public void unityStartHardWareUpdate() { PhoneState.Request(new object[0]); }
        public void unityEnterNetUtils(string value) { PhoneState.Request(new object[] { value }); }

        public string unityGetConnectWifiSsid() { return PhoneState.Get(); }
        public string unityGetDeviceName() { return PhoneState.Get(); }
        public string unityGetGameList() { return PhoneState.Get(); }
        public string unityGetDiscovedPcList() { return PhoneState.Get(); }
        public string unityGetAppVersion() { return PhoneState.Get(); }
        public string unityTEST1() { return PhoneState.Get(); }
        public string unityTEST2() { return PhoneState.Get(); }
        public string unityTEST3() { return PhoneState.Get(); }
        public string unityGetWifiFrequency() { return PhoneState.Get(); }
        public string unityCurrentConnectPCName() { return PhoneState.Get(); }
        public string unityCurrentConnectIP() { return PhoneState.Get(); }
        public string unityGetQudao() { return PhoneState.Get(); }
        public string unityQueryQudao() { return PhoneState.Get(); }
        public string unityGetDisplayLanguage() { return PhoneState.Get(); }
        public string unityGetHotFixDownloadReceived() { return PhoneState.Get(); }
        public string unityGetHotFixUpdateExplain() { return PhoneState.Get(); }
        public string unityGetCardboardHmdList() { return PhoneState.Get(); }
        public int unityGetMainHand() { return Number(PhoneState.Get()); }
        public int unityGetUpdatePercent(int model) { return Number(PhoneState.Get()); }
        public int unityGetHuaWeiSDKIsNormal() { return Number(PhoneState.Get()); }
        public int unityGetPhonePower() { return Number(PhoneState.Get()); }
        public bool unityGetUpdateResult(int model) { return PhoneState.Get() == "true"; }
        public bool unityGetFinalResult() { return PhoneState.Get() == "true"; }
    }
}
