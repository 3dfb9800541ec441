/*
 * Holds a settable flag that enables the mock alibi memory.
 */
namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public interface IAlibiMemorySettings
    {
        bool MockAlibiIsEnabled { get; set; }
    }
}
