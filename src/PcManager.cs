/*
 * Declares PcManager in the HVR namespace as a class with no members.
 */
namespace HVR
{
    public class PcManager
    {
    }
}
