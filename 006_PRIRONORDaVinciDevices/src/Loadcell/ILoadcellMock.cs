using System;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    /// <summary>
    /// Extended version of ILoadcell interface that provides the necessary methods to
    /// set a mock / test version of LPU.
    /// </summary>
    public interface ILoadcellMock : ILoadcell
    {
        /// <summary>
        /// Sets the state of the system.
        /// </summary>
        /// <param name="operatingState">
        /// Value for the OperatingState, e.g. SetOperatingState.Running.
        /// </param>
        /// <param name="adjustmentState">
        /// Value for the AdjustmentState, e.g. SetAdjustmentState.NoAdjustmentPending.
        /// </param>
        void UpdateState(OperatingState operatingState, AdjustmentState adjustmentState);

        /// <summary>
        /// Event for the expected load: the load an adjustment waits for, which the mock puts on its
        /// pan, and null once it is there.
        /// </summary>
        event EventHandler<ExpectedLoadEventArgs> ExpectedLoadUpdate;

        /// <summary>
        /// Func for getting the next AdjustmentResult.
        /// </summary>
        Func<AdjustmentResult, AdjustmentResult> GetNextAdjustmentResult { get; set; }

        /// <summary>
        /// Raises the adjustment pending event.
        /// </summary>
        /// <param name="trigger">Trigger of pending adjustment.</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        void RaisePendingAdjustment(AdjustmentTrigger trigger);

        /// <summary>
        /// Gets or sets state of adjustment state machine.
        /// </summary>
        AdjustmentStateMachineState AdjustmentStateMachineState { get; set; }

        /// <summary>
        /// Func for getting the next weight.
        /// </summary>
        Func<SensorValues, SensorValues> GetNextSensorValues { get; set; }

        /// <summary>
        /// Forces the next sensor value update. If stream is disabled, it raises the
        /// sensor values update event once as well as an event for main weight update.
        /// Those two update methods are not connected to each other in real life.
        /// </summary>
        void ForceUpdate();

        /// <summary>
        /// If this func is set and returns true, the values will randomize within the range.
        /// </summary>
        Func<bool> IsRandom { get; set; }

        /// <summary>
        /// Func for getting the next result.
        /// </summary>
        Func<MainResult, MainResult> GetNextResult { get; set; }

        /// <summary>
        /// Action to set result manually.
        /// </summary>
        Action<MainResult> SetResult { get; set; }
               
        /// <summary>
        /// Updates the BalanceWeightState in simulation mode.
        /// </summary>
        /// <param name="state">New BalanceWeightState.</param>
        void UpdateBalanceWeightState(BalanceWeightState state);

        /// <summary>
        /// Raises the service mode request event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        void RaiseServiceModeRequested();

        /// <summary>
        /// Start another adjustment run after previous attempt has failed.
        /// </summary>
        void RetryAdjustment();
    }
}
