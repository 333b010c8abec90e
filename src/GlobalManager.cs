/// <summary>
/// Holds the static isCloudSpeedUp flag shared across the app; it starts false.
/// </summary>
public class GlobalManager
{
    public static bool isCloudSpeedUp;
}
