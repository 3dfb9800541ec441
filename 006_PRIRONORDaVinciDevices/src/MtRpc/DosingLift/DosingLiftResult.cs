using System;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    /// <summary>
    /// Serializable with implicit values from Canceled = 0; reordering changes the serialized data.
    /// </summary>
    [Serializable]
    public enum DosingLiftResult
    {
        Canceled,
        NoVialDetected,
        PositionedDueToOverload,
        PositionedDueToBlocking,
        Positioned,
        // values read by 004 BusinessLogic
        Ok,
        SequenceSucceeded,
        ManualDecouple,
        Error,
        VialNotDetected,
        SequenceNotExecuted,
        OverloadError,
        MovementError,
        InitializationError,
        Failure,
        Blocked,
        BlockageError,
        Success = Positioned
    }
}
