using System.Collections.Generic;

/// <summary>
/// 事件中心: the panels Listen for an event type, and the phone side's news reaches them through Send.
/// </summary>
public class VALREVIO_Events
{
    public enum EventsType
    {
        UpgradeToastEvent,
        ExitNOLOHOME,
        ShowWifiMessageBox,
        HideWifiMessageBox,
        ShowCloudSpeedup,
        CloudSpeedupDoing,
        CloudSpeedupSuccess,
        CloudSpeedupFail,
        PoorNetworkStatus,
        AndroidFireWallMsg,
        EndUserGuide
    }

    public delegate void EventHandler(params object[] args);

    private static Dictionary<EventsType, EventHandler> handlers = new Dictionary<EventsType, EventHandler>();

    public static void Listen(EventsType type, EventHandler handler)
    {
        EventHandler listening;
        handlers.TryGetValue(type, out listening);
        handlers[type] = listening + handler;
    }

    public static void Remove(EventsType type, EventHandler handler)
    {
        EventHandler listening;
        if (handlers.TryGetValue(type, out listening))
        {
            handlers[type] = listening - handler;
        }
    }

    /// <summary>
    /// Calls every handler listening for that type with the args.
    /// </summary>
    public static void Send(EventsType type, params object[] args)
    {
        EventHandler listening;
        if (handlers.TryGetValue(type, out listening) && listening != null)
        {
            listening(args);
        }
    }
}
