/*
 * Lists the kinds of adjustment with explicit values from -1 to 12. None is -1, so an unset
 * AdjustmentType field, whose default is 0, reads as Internal rather than None.
 */
namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Enumeration that describes the type of an adjustment.
    /// </summary>
#pragma warning disable SA1602 // Enumeration items must be documented
    public enum AdjustmentType
    {
        None = -1,
        Internal = 0,
        External = 1,
        Service = 2,
        Testweight = 3,
        Demo = 4,
        User = 5,
        HardwareTemperature = 6,
        PhEcLevel = 7,
        PhEcModuleTemperature = 8,
        Abort = 9,
        Recalibration = 10,
        Adjustment = 11,
        Zero = 12,
    }
}
