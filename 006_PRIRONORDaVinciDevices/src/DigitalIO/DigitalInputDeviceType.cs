/*
 * Names kinds of digital I/O devices; implicit numbering runs from Undefined at 0 to BitBang at 8.
 */
namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public enum DigitalInputDeviceType
    {
        Undefined,

        SmartSens,

        ErgoSens,

        Footswitch,

        LightBarrier,

        AntistaticKit,
        // values read by 004 BusinessLogic
        Parallel_8_bits,
        ReadPin,
        BitBang
    }
}
