/// <summary>
/// The main hand; its value is what the phone side stores (unityUpdateMainHand).
/// </summary>
public enum MainCtrlSetting
{
    RightHanded,
    LeftHanded
}
