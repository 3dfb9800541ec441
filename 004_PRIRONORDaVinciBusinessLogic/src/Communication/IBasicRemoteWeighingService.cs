/*
 * Declares remote weighing calls on top of a weight stream provider, with an operating state and a
 * StateChanged event. Tare, zero and the main, zero-tare, mean value and host results start with a
 * void call and report through an Action callback. TareImmediately and ZeroImmediately return a
 * bool at once. Main, mean value and host results have their own cancel calls, and CancelAll takes
 * a flag to suppress callbacks together with an Action for completion. Tare can also be read, set
 * or cleared directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication
{
    /// <summary>
    /// Provides the supported set of non-interactive remote weighing functions
    /// that are demanded by the UserMenus. Contains no variable tolerance profile.
    /// </summary>
    public interface IBasicRemoteWeighingService : IWeightStreamProvider
    {
        event EventHandler<StateChangedEventArgs> StateChanged;

        OperatingState OperatingState { get; }
        
        void CancelAll(bool suppressCallbacks, Action cancelCompleted);

        void CreateZeroTareMainResult(Action<MainResult> resultCallback);

        void Clear();

        bool IsTareOrZeroAllowed { get; }
        void StartTare(Action<AdjustmentState> resultCallback);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        TareWeightResult GetTare();

        void StartZero(Action<AdjustmentState> resultCallback);

        bool TareImmediately();

        void SetTare(WeightValue tareValue);

        void ClearTare();

        bool ZeroImmediately();

        void CancelMainResult();

        /// <summary>
        /// timeout is a ushort while captureDelay is an int. CreateHostResult takes its delay as a
        /// decimal and the environment-aware variants take an int, so callers convert the delay for
        /// each method.
        /// </summary>
        void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResultWithState> resultCallback);

        bool IsCreateMeanValueResultAvailable { get; }

        /// <summary>
        /// Both arguments here are ushort, unlike the int capture delay of CreateMainResult.
        /// </summary>
        void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResultWithState> resultCallback);

        void CancelMeanValueResult();

        WeightUnit HostUnit { get; set; }

        void CancelHostResult();

        void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResultWithState> resultCallback);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Function calls proxy method each time.")]
        SensorValues GetSensorValues();

        void SetInternalWeightPosition(
            InternalWeightPosition internalWeightPosition);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        InternalWeightPosition GetInternalWeightPosition();
    }
}
