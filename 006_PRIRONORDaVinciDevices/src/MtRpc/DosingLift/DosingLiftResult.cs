/*
 * Results of dosing lift operations, marked serializable. Many later members alias earlier values,
 * so names such as Success, SequenceSucceeded and Positioned compare equal.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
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
        SequenceSucceeded = Positioned,
        /// <summary>
        /// Ok follows Positioned implicitly and takes 5, so value 6 goes unused. Error after this
        /// member becomes 8.
        /// </summary>
        ManualDecouple = 7,
        Error,
        VialNotDetected = NoVialDetected,
        SequenceNotExecuted = 10,
        OverloadError = PositionedDueToOverload,
        MovementError = 12,
        InitializationError,
        Failure,
        Blocked = PositionedDueToBlocking,
        BlockageError = PositionedDueToBlocking,
        Success = Positioned
    }
}
