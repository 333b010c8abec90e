using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Phone;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh start of the launcher on the example's scene: the phone, the headset and
/// the saved prefs start empty, and a file folder of its own stands for the device's storage.
/// </summary>
public abstract class LauncherTest : IDisposable
{
    private readonly Host host = new Host();
    private readonly List<VALREVIO_Events.EventHandler> listeners = new List<VALREVIO_Events.EventHandler>();

    protected LauncherTest()
    {
        PhoneState.Clear();
        ValrevioVR_Plugins.connected.Clear();
        ValrevioVR_Controller.positions.Clear();
        EngineHost.Prefs.Clear();
        GlobalManager.isCloudSpeedUp = false;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Restart();
    }

    /// <summary>
    /// The app starts again: its scene and singletons go; the phone, the headset, the prefs and the
    /// files stay.
    /// </summary>
    protected void Restart()
    {
        EngineHost.Clear();
        foreach (Type type in new[] { typeof(VALREVIOAndroidMethodManager), typeof(LanguageManager) })
        {
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        VALREVIOAndroidMethodManager.currentQD = null;
        MessageBoxManager.Instance = null;
    }

    public void Dispose()
    {
        foreach (VALREVIO_Events.EventHandler listener in listeners)
        {
            VALREVIO_Events.Remove(VALREVIO_Events.EventsType.EndUserGuide, listener);
        }
        EngineHost.Clear();
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected List<object[]> HeardEndUserGuide()
    {
        List<object[]> heard = new List<object[]>();
        listeners.Add(args => heard.Add(args));
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.EndUserGuide, listeners[listeners.Count - 1]);
        return heard;
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Run(line);
        }
    }

    protected static GameObject At(string path)
    {
        return Host.Find(path);
    }

    protected static bool Shown(string path)
    {
        return At(path).activeSelf;
    }

    protected static string TextAt(string path)
    {
        return At(path).GetComponent<Text>().text;
    }

    protected static string SpriteAt(string path)
    {
        return At(path).GetComponent<Image>().sprite.name;
    }
}
