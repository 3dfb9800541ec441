using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  ///   Provides the high level abstraction of the Loadcell for business logic usage.
  /// </summary>
  /// <remarks>
  ///   Tare and zero actions are started with a specified initiator. Use this initiator to check whether your tare or
  ///   zero action is being executed by your business logic.
  ///   Alternatively the result delegates can be used to receive the execution results of tare or zero actions.
  /// </remarks>
  public interface IWeighingService : IWeightStreamProvider
  {
    // Indicates whether initial zero is available. Should be checked before calling #StartInitialZero.
    bool IsInitialZeroAvailable { get; }

    // Provides an event raised when the state of the Loadcell has changed.
    event EventHandler<StateChangedEventArgs> StateChanged;

    //Provides an event raised whenever a sample from the interval weighing was created
    event EventHandler<IntervalWeighingUpdateEventArgs> IntervalWeighingUpdate;

    // Provides an event raised when the weight state has changed.
    event EventHandler<BalanceWeightStateUpdateEventArgs> BalanceWeightStateUpdate;

    // Gets the general operating state.
    OperatingState OperatingState { get; }

    // Gets the balance weight state.
    BalanceWeightState BalanceWeightState { get; }

    // Gets or sets the current host weight update rate.
    byte HostWeightUpdateRate { get; set; }

    // Starts a tare action and reports the result via the provided callback.
    void StartTare(Action<AdjustmentState> resultCallback, Initiator initiator);

    // Executes the tare action immediately if the calculation is ready and the last standstill will be used for it.
    // Returns whether the calculation is ready right now.
    bool TareImmediately();

    // Sets the tare reference value.
    void SetTare(WeightValue tareValue);

    // Gets a tare reference value.
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Function calls proxy method each time.")]
    TareWeightResult GetTare();

    // Resets the tare value.
    void ClearTare();

    // Starts a zero adjustment action and reports the result via the provided callback.
    void StartZero(Action<AdjustmentState> resultCallback, Initiator initiator);

    // Starts a initial zero adjustment action and reports the result via the provided callback.
    void StartInitialZero(Action<AdjustmentState> resultCallback, Initiator initiator);

    // Executes the zero action immediately if the calculation is ready and the last standstill will be used for it.
    // Returns whether the calculation is ready right now.
    bool ZeroImmediately();

    // Gets the initiator of the last tare or zero action.
    Initiator ZeroTareInitiator { get; }

    // Gets a structure containing all weight value informations.
    FullWeightSample DisplayWeight { get; }

    // Gets or sets the unit of the display weight stream.
    WeightUnit DisplayUnit { get; set; }

    // Gets or sets the unit used for INFO read value requests.
    WeightUnit InfoUnit { get; set; }

    // Clears all pending callbacks if they don't get called before.
    void Clear();

    // Gets the resolution of the provided unit in the specific range.
    decimal GetUnitRangeResolution(WeightUnit unit, int rangeIndex);

    /* ############################# Result methods ############################# */

    // Aborts the main result creation.
    void CancelMainResult();

    // Starts any measurement based on the provided parameters.
    void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResult> resultCallback);

    // Gets the state of the main result creation.
    ResultCreationState MainResultCreationState { get; }

    // Notifies about changes of #MainResultCreationState.
    event EventHandler MainResultCreationStateUpdate;

    // Starts a measurement based on dosing stability on the host unit.
    void CreateMainResultWithDosingStability(bool suppressAlibiId, Action<MainResult> resultCallback);

    // Indicates whether a measurement based on average can be created
    bool IsCreateMeanValueResultAvailable { get; }

    // Starts a measurement record which creates an average value from a given range
    void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResult> resultCallback);

    // Gets the state of the mean value result creation
    ResultCreationState MeanValueResultCreationState { get; }

    // Notifies about changes of #MeanValueResultCreationState
    event EventHandler MeanValueResultCreationStateUpdate;

    // Aborts the mean value result creation.
    void CancelMeanValueResult();
    
    /* ############################# Host unit prewarning methods ############################# */

    // Gets or sets the current host unit.
    WeightUnit HostUnit { get; set; }

    // Aborts the host result creation.
    void CancelHostResult();

    // Starts a measurement based on the provided parameters on the host unit.
    void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResult> resultCallback);

    /* ############################# Interval Weighing methods ############################# */

    // Starts streaming interval weighing weight values at the given sample ratio.
    void StartIntervalWeighingStream(ushort sampleRatio);

    // Stops streaming interval weighing weight values.
    void StopIntervalWeighingStream();

    /* ############################# GWP methods ############################# */

    // Gets the GWP sensor information.
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Function calls proxy method each time.")]
    SensorValues GetSensorValues();

    // Sets the internal weight position.
    void SetInternalWeightPosition(InternalWeightPosition internalWeightPosition);

    // Gets the internal weight position.
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    InternalWeightPosition GetInternalWeightPosition();
  }
}
