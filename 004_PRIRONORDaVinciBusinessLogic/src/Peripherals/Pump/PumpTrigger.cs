/*
 * Explicit trigger codes from Command 0 to HardwarePressureFault 11; 5 is unassigned.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump
{
    /// <summary>
    /// The suppression records that each value is a single code, not a flag to combine.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum PumpTrigger
    {
        Command = 0,

        ReachedPressure = 1,

        ButtonPressed = 2,

        UnexpectedPressureIncrease = 3,

        InsufficientPressureIncrease = 4,

        NoBottleAttached = 6,

        NoPressureDecrease = 7,

        HoldDurationExceeded = 8,

        HardwareValveFault = 9,

        HardwarePumpFault = 10,

        HardwarePressureFault = 11
    }
}
