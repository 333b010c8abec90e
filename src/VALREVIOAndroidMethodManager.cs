/*
 * Forwards calls from Unity to a Java engine object on Android through AndroidJavaClass and
 * AndroidJavaObject. GetInstance creates the single instance lazily, and initJar fetches the
 * current activity and the engine object once. The other methods each call one Java method by name
 * inside try/catch and log a failure instead of throwing. Requests return nothing, while queries
 * hand back a fallback on failure that differs by method: the text "null", a null reference, "zh",
 * 0, 1 or false. If initJar failed, pivotEngine stays null and the calls that catch Exception fall
 * back the same way.
 */
using System;
using UnityEngine;

public class VALREVIOAndroidMethodManager
{
    /// <summary>
    /// Set once by initJar. pivotEngine is the object that all forwarded calls target, and it stays
    /// null if initialization threw before it was assigned.
    /// </summary>
    private AndroidJavaClass unityPlayer;
    private AndroidJavaObject currentActivity;

    private AndroidJavaObject jc;
    private AndroidJavaObject pivotEngine;

    /// <summary>
    /// Created on the first GetInstance call; the private constructor keeps other code from making
    /// a second one.
    /// </summary>
    private static VALREVIOAndroidMethodManager instance;

    /// <summary>
    /// Cache for UnityQueryQudao. It is public and static, so all callers share it and outside code
    /// can clear or preset it.
    /// </summary>
    public static string currentQD = null;

    private VALREVIOAndroidMethodManager()
    {
    }

    /// <summary>
    /// initJar runs only when the instance is first created, so a failed initialization is not
    /// retried by later GetInstance calls.
    /// </summary>
    public static VALREVIOAndroidMethodManager GetInstance()
    {
        if (instance == null)
        {
            instance = new VALREVIOAndroidMethodManager();
            instance.initJar();
        }
        return instance;
    }

    /// <summary>
    /// The engine's getInstance is given the current activity, so this has to run once the Unity
    /// player activity exists. An exception is logged, and fields not yet reached stay null.
    /// </summary>
    public void initJar()
    {
        try
        {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            jc = new AndroidJavaClass("com.nolovr.nolohome.unityjar.engine.PivotEngine");
            pivotEngine = jc.CallStatic<AndroidJavaObject>("getInstance", currentActivity);
            Debug.Log("valrevio lanucher init jar successful");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio lanucher init jar with error:" + e.Message);
        }
    }

    /// <summary>
    /// Java method names are plain strings and must match the engine's methods exactly; a mismatch
    /// shows up only as a logged error.
    /// </summary>
    public void RequestConnectPC(string pcIp, int port, String pcname)
    {
        try
        {
            pivotEngine.Call("requestConnectPc", pcIp, port, pcname);
            Debug.Log("valrevio RequestConnectPC :" + pcIp);
        }
        catch (Exception e)
       {
            Debug.Log("valrevio RequestConnectPC with error:" + e.Message);
        }
    }

    /// <summary>
    /// Takes the same address and port as RequestConnectPC, but no PC name.
    /// </summary>
    public void RequestDisConnectPc(string pcIp, int port)
    {
        try
        {
            pivotEngine.Call("requestDisConnectPc", pcIp, port);
            Debug.Log("valrevio requestDisConnectPc :" + pcIp);
        }
        catch (Exception e)
        {
            Debug.Log("valrevio requestDisConnectPc with error:" + e.Message);
        }
    }

    /// <summary>
    /// gameKey and url go to the engine unchanged; only the key is logged.
    /// </summary>
    public void StartPCGame(string gameKey, string url)
    {
        try
        {
            pivotEngine.Call("requestStartGame", gameKey, url);
            Debug.Log("valrevio requestStartGame:" + gameKey);
        }
        catch (Exception e)
        {
            Debug.Log("valrevio requestStartGame with error:" + e.Message);
        }
    }

    public void EndPCGame(string gameKey)
    {
        try
        {
            pivotEngine.Call("requestStopGame", gameKey);
            Debug.Log("valrevio requestStopGame:" + gameKey);
        }
        catch (Exception e)
        {
            Debug.Log("valrevio requestStopGame with error:" + e.Message);
        }
    }

    public void ReturnLauncher()
    {
        try
        {
            pivotEngine.Call("returnLauncher");
            Debug.Log("valrevio ReturnLaunchar:");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio ReturnLaunchar with error:" + e.Message);
        }
    }

    /// <summary>
    /// On failure this returns the four-letter text "null", not a null reference, so callers must
    /// compare against that text. The other getters that assign "null" in their catch follow the
    /// same rule.
    /// </summary>
    public String UnityGetConnectWifiSsid()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetConnectWifiSsid");
            Debug.Log("valrevio UnityGetConnectWifiSsid:" + data);
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityGetConnectWifiSsid with error:" + e.Message);
        }
        return data;
    }
    public String UnityGetDeviceName()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetDeviceName");
            Debug.Log("valrevio unityGetDeviceName:" + data);
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio unityGetDeviceName with error:" + e.Message);
        }
        return data;
    }

    /// <summary>
    /// Logs only that the call ran, not the returned list.
    /// </summary>
    public String UnityGetGameList()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetGameList");
            Debug.Log("valrevio UnityGetGameList:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityGetGameList with error:" + e.Message);
        }
        return data;
    }

    public String UnityGetDiscovedPcList()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetDiscovedPcList");
            Debug.Log("valrevio UnityGetDiscovedPcList:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityGetDiscovedPcList with error:" + e.Message);
        }
        return data;
    }

    public String UnityGetAppVersion()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetAppVersion");
            Debug.Log("valrevio UnityGetAppVersion:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityGetAppVersion with error:" + e.Message);
        }
        return data;
    }

    public String UnityTest1()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityTEST1");
            Debug.Log("valrevio UnityTest1:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityTest1 with error:" + e.Message);
        }
        return data;
    }

    public String UnityTest2()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityTEST2");
            Debug.Log("valrevio UnityTest2:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityTest2 with error:" + e.Message);
        }
        return data;
    }

    public String UnityTest3()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityTEST3");
            Debug.Log("valrevio UnityTest3:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityTest3 with error:" + e.Message);
        }
        return data;
    }

    public String UnityGetWifiFrequency()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetWifiFrequency");
            Debug.Log("valrevio UnityGetWifiFrequency:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityGetWifiFrequency with error:" + e.Message);
        }
        return data;
    }

    public void RequestFreshGameList()
    {
        try
        {
            pivotEngine.Call("requestFreshGameList");
            Debug.Log("valrevio RequestFreshGameList:");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio RequestFreshGameList with error:" + e.Message);
        }
    }

    /// <summary>
    /// Like the getters above, this answers the text "null" when the call throws.
    /// </summary>
    public String UnityCurrentConnectPCName()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityCurrentConnectPCName");
            Debug.Log("valrevio UnityCurrentConnectPCName:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityCurrentConnectPCName with error:" + e.Message);
        }
        return data;
    }

    public string UnityCurrentConnectIP()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityCurrentConnectIP");
            Debug.Log("valrevio UnityCurrentConnectIP:");
        }
        catch (Exception e)
        {
            data = "null";
            Debug.Log("valrevio UnityCurrentConnectIP with error:" + e.Message);
        }
        return data;
    }

    /// <summary>
    /// Unlike UnityQueryQudao, this asks the engine on every call and does not cache. It returns a
    /// null reference, not the text "null", when the call throws.
    /// </summary>
    public string UnityGetQudao()
    {
        string data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetQudao");
            Debug.Log("valrevio UnityGetQudao result:" + data);
        }
        catch (Exception e)
        {
            Debug.Log("valrevio UnityGetQudao with error:" + e.Message);
        }
        return data;
    }

    /// <summary>
    /// Falls back to "zh" when the call throws, so the caller still gets a language code.
    /// </summary>
    public String UnityGetDisplayLanguage()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetDisplayLanguage");
            Debug.Log("valrevio UnityGetDisplayLanguage:");
        }
        catch (Exception e)
        {
            data = "zh";
            Debug.Log("valrevio UnityGetDisplayLanguage with error:" + e.Message);
        }
        return data;
    }

    /// <summary>
    /// The hot-fix getters and UnityGetCardboardHmdList return a null reference on failure and log
    /// nothing on success.
    /// </summary>
    public String UnityGetHotFixDownloadReceived()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetHotFixDownloadReceived");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetHotFixDownloadReceived with error:" + e.Message);
        }
        return data;
    }

    public String UnityGetHotFixUpdateExplain()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetHotFixUpdateExplain");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetHotFixUpdateExplain with error:" + e.Message);
        }
        return data;
    }

    public void RequestReStartApp()
    {
        try
        {
            pivotEngine.Call("requestReStartApp");
            Debug.Log("valrevio requestReStartApp:");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio requestReStartApp with error:" + e.Message);
        }
    }

    public String UnityGetCardboardHmdList()
    {
        String data = null;
        try
        {
            data = pivotEngine.Call<String>("unityGetCardboardHmdList");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio UnityGetCardboardHmdList with error:" + e.Message);
        }
        return data;
    }

    /// <summary>
    /// The JSON text is passed through unchanged; this method does not check it.
    /// </summary>
    public void RequestSetHmdTrackingCenter(string parameterJson)
    {
        try
        {
            pivotEngine.Call("requestSetHmdTrackingCenter", parameterJson);
            Debug.Log("valrevio requestSetHmdTrackingCenter:" + parameterJson);
        }
        catch (Exception e)
        {
            Debug.Log("valrevio requestSetHmdTrackingCenter with error:" + e.Message);
        }
    }

    /// <summary>
    /// Asks the engine only while currentQD is null; the first non-null answer is kept and returned
    /// on every later call. If the call throws or yields null, currentQD stays null and the next
    /// call asks again.
    /// </summary>
    public String UnityQueryQudao()
    {
        try
        {
            if (currentQD == null)
            {
                currentQD = pivotEngine.Call<String>("unityQueryQudao");
                Debug.Log("valrevio UnityQueryQudao:" + currentQD);
            }
        }
        catch (Exception e)
        {
            Debug.Log("valrevio UnityQueryQudao with error:" + e.Message);
        }
        return currentQD;
    }

    public void UnityQuestChangeChanelTryAgain()
    {
        try
        {
            pivotEngine.Call("unityQuestChangeChanelTryAgain");
            Debug.Log("valrevio UnityQuestChangeChanelTryAgain");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio UnityQuestChangeChanelTryAgain with error:" + e.Message);
        }
    }

    public void UnityExitHome()
    {
        try
        {
            pivotEngine.Call("unityExitHome");
            Debug.Log("valrevio unityExitHome:");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityExitHome with error:" + e.Message);
        }
    }

    #region 配置设置
    /// <summary>
    /// Asks the phone for the main hand that unityUpdateMainHand stored; a failure is logged and
    /// answers 0, the right hand.
    /// </summary>
    private int GetMainControllerFromAndroid()
    {
        try
        {
            return pivotEngine.Call<int>("unityGetMainHand");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetMainHand with error:" + e.Message);
            return 0;
        }
    }

    /// <summary>
    /// The int from the engine is cast straight to MainCtrlSetting; a value that matches no enum
    /// member is not checked and passes through as is.
    /// </summary>
    public MainCtrlSetting GetMainController()
    {
        return (MainCtrlSetting)GetMainControllerFromAndroid();
    }

    /// <summary>
    /// Catches only AndroidJavaException, so any other exception reaches the caller of
    /// UpdateMainController.
    /// </summary>
    private void UpdateMainControllerToAndroid(int index)
    {
        try
        {
            pivotEngine.Call("unityUpdateMainHand", index);
        }
        catch (AndroidJavaException ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    /// <summary>
    /// Sends the enum's underlying int, the same number GetMainController later casts back.
    /// </summary>
    public void UpdateMainController(MainCtrlSetting ctrlSetting)
    {
        UpdateMainControllerToAndroid((int)ctrlSetting);
    }
    #endregion

    #region 升级固件
    /// <summary>
    /// The getters in this region report the update's state. On failure they answer 0 percent or
    /// false, so a broken bridge looks the same as an update that has not progressed or did not
    /// succeed.
    /// </summary>
    public void unityStartHardWareUpdate()
    {
        try
        {
            pivotEngine.Call("unityStartHardWareUpdate");
            Debug.Log("valrevio unityStartHardWareUpdate");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityStartHardWareUpdate with error:" + e.Message);
        }
    }

    /// <summary>
    /// model is forwarded as is. On failure 0 is returned, which a caller cannot tell apart from a
    /// real 0 percent.
    /// </summary>
    public int unityGetUpdatePercent(int model)
    {
        try
        {
            Debug.Log("valrevio unityGetUpdatePercent");
            return pivotEngine.Call<int>("unityGetUpdatePercent",model);
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetUpdatePercent with error:" + e.Message);
            return 0;
        }
    }

    /// <summary>
    /// A failed call answers 1, not 0.
    /// </summary>
    public int unityGetHuaWeiSDKIsNormal()
    {
        try
        {
            return pivotEngine.Call<int>("unityGetHuaWeiSDKIsNormal");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetHuaWeiSDKIsNormal with error:" + e.Message);
            return 1;//如果为0 则表示华为SDK异常
        }
    }
    
    /// <summary>
    /// Answers false when the call throws, which a caller sees the same as a failed result for that
    /// model.
    /// </summary>
    public bool unityGetUpdateResult(int model)
    {
        try
        {
            
            return pivotEngine.Call<bool>("unityGetUpdateResult", model);
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetUpdatePercent with error:" + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Like unityGetUpdateResult, a thrown call yields false.
    /// </summary>
    public bool unityGetFinalResult()
    {
        try
        {
            Debug.Log("valrevio unityGetFinalResult");
            return pivotEngine.Call<bool>("unityGetFinalResult");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetFinalResult with error:" + e.Message);
            return false;
        }
    }
    #endregion

    #region//高低电量
    /// <summary>
    /// Returns 0 on failure, so a caller cannot tell it from a reported value of 0.
    /// </summary>
    public int unityGetPhonePower()
    {
        try
        {
            Debug.Log("valrevio unityGetPhonePower");
            return pivotEngine.Call<int>("unityGetPhonePower");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityGetPhonePower with error:" + e.Message);
            return 0;
        }
     }
    #endregion

    #region//拉起网络巡检
    /// <summary>
    /// Passes a fixed string argument to the engine's unityEnterNetUtils and returns nothing.
    /// </summary>
    public void unityEnterNetUtils()
    {
        try
        {
            Debug.Log("valrevio unityEnterNetUtils");
            pivotEngine.Call("unityEnterNetUtils","1");
        }
        catch (Exception e)
        {
            Debug.Log("valrevio unityEnterNetUtils with error:" + e.Message);
        }
    }
    #endregion

}
