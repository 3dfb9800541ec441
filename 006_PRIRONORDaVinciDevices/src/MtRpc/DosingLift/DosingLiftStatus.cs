/*
 * Lift health returned by GetStatus. InitializationError is zero and is therefore the default.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    [Serializable]
    public enum DosingLiftStatus
    {
        InitializationError,
        Ok
    }
}
