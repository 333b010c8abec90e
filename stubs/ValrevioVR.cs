// Stand-in for the headset SDK (a device, not rebuilt): controller connection, button presses and
// poses are state that the host sets (which controllers are connected, which button went down or
// up in the next frame, where the base station is).
using System.Collections.Generic;
using UnityEngine;

public enum ValrevioDeviceType
{
    LeftController,
    RightController,
    BaseStation
}

public enum ValrevioButtonID
{
    DoubleClickSystem,
    DoubleClickMenu
}

public static class ValrevioVR_Plugins
{
    public static readonly HashSet<int> connected = new HashSet<int>();

    public static bool GetValrevioConnectStatus(int index)
    {
        return connected.Contains(index);
    }
}

public static class ValrevioVR_Controller
{
    public static readonly HashSet<(ValrevioDeviceType, ValrevioButtonID)> down = new HashSet<(ValrevioDeviceType, ValrevioButtonID)>();
    public static readonly HashSet<(ValrevioDeviceType, ValrevioButtonID)> up = new HashSet<(ValrevioDeviceType, ValrevioButtonID)>();
    public static readonly Dictionary<ValrevioDeviceType, Vector3> positions = new Dictionary<ValrevioDeviceType, Vector3>();

    public static ValrevioVR_Device GetDevice(ValrevioDeviceType type)
    {
        return new ValrevioVR_Device { type = type };
    }
}

public class ValrevioVR_Device
{
    public ValrevioDeviceType type;

    public bool GetValrevioButtonDown(ValrevioButtonID button)
    {
        return ValrevioVR_Controller.down.Contains((type, button));
    }

    public bool GetValrevioButtonUp(ValrevioButtonID button)
    {
        return ValrevioVR_Controller.up.Contains((type, button));
    }

    public ValrevioVR_Pose GetPose()
    {
        ValrevioVR_Controller.positions.TryGetValue(type, out Vector3 pos);
        return new ValrevioVR_Pose { pos = pos };
    }
}

public struct ValrevioVR_Pose
{
    public Vector3 pos;
}

public class ValrevioVR_GraphicRaycaster : Behaviour
{
}
