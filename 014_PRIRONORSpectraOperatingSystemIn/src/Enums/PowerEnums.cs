namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// The power broadcast message types (PBT_ values of pm.h).
    /// </summary>
    [Flags]
    public enum PowerBroadcastType
    {
        Transition = 0x00000001,
        Resume = 0x00000002,
        PowerStatusChange = 0x00000004,
        PowerInfoChange = 0x00000008,
        PBT_POWERSETTINGCHANGE = 0x00000010
    }

    /// <summary>
    /// The power state flags (POWER_STATE_ values of pm.h).
    /// </summary>
    [Flags]
    public enum PowerState
    {
        None = 0,
        On = 0x00010000,
        Off = 0x00020000,
        Critical = 0x00040000,
        Boot = 0x00080000,
        Idle = 0x00100000,
        Suspend = 0x00200000,
        Unattended = 0x00400000,
        Reset = 0x00800000,
        UserIdle = 0x01000000,
        BackLightOn = 0x02000000,
        Password = 0x10000000
    }
}
