using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    /// <summary>
    /// Provides an interface for the Loadcell.
    /// </summary>
    public interface ILoadcell : IRpcDeviceService, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Event to signal any state change of the LPU (included availability).
        /// </summary>
        event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>
        /// Gets the last operating state of the loadcell.
        /// </summary>
        OperatingState OperatingState { get; }

        /// <summary>
        /// Gets the last adjustment state of the loadcell.
        /// </summary>
        AdjustmentState AdjustmentState { get; }

        /// <summary>
        /// Gets the last adjustment state machine state of the loadcell.
        /// </summary>
        AdjustmentStateMachineState AdjustmentStateMachineState { get; }

        /// <summary>
        /// Gets the last balance weight state of the loadcell.
        /// </summary>
        BalanceWeightState BalanceWeightState { get; }

        #region Updates

        /// <summary> 
        /// Event to signal any host weight update while streaming is supported.
        /// If pressing keys at weighing display generates a result, this event is raised again.
        /// HostWeightUpdateRate needs to be set, HostWeightUpdateRate = 0 -> no updates received
        /// </summary>
        event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate;

        /// <summary>
        /// Event to signal any main weight update while streaming is supported.
        /// If pressing keys at weighing display generates a result with target MainResult,
        /// this event is raised again.
        /// MainWeightUpdateRate needs to be set, MainWeightUpdateRate = 0 -> no updates received
        /// </summary>
        event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate;

        /// <summary>
        /// Raised when an interval weighing update is received.
        /// </summary>
        event EventHandler<IntervalWeighingUpdateEventArgs> IntervalWeighingUpdate;
       
        /// <summary> 
        /// Event to signal sensor value updates while streaming is supported.
        /// SensorValuesUpdateRate needs to be set, SensorValuesUpdateRate = 0 -> no updates received
        /// </summary>
        event EventHandler<SensorValuesUpdateEventArgs> SensorValuesUpdate;

        /// <summary>
        /// Raised when an adjustment is required.
        /// If OperatingState = AdjustmentPending, this event is raised again.
        /// The device can only be set to ServiceModeOn or AdjustmentOn if no adjustment
        /// is pending and no adjustment is in progress.
        /// </summary>
        event EventHandler<AdjustmentPendingEventArgs> AdjustmentPending;

        /// <summary>
        /// Raised when the state of the adjustment state machine changes.
        /// </summary>
        event EventHandler<AdjustmentStateMachineStateUpdateEventArgs> AdjustmentStateMachineStateUpdate;

        /// <summary>
        /// Raised when the state of the balance weight changed (received through wakeup or ping).
        /// </summary>
        event EventHandler<BalanceWeightStateUpdateEventArgs> BalanceWeightStateUpdate;

        /// <summary>
        /// Raised when the feature 'service mode' is requested due to pressed button on connected hardware. The Loadcell
        /// momentarily changed to intermediate state and returned to last state or new state request without changing
        /// entirely to this mode.
        /// </summary>
        event EventHandler ServiceModeRequested;

        /// <summary>
        /// Raised when an alibi record write operation failed.
        /// </summary>
        event EventHandler<AlibiRecordWriteErrorEventArgs> AlibiRecordWriteErrorEvent;

        #endregion Updates

        #region Common

        /// <summary>
        /// Gets or sets the main weight update stream rate.
        /// The loadcell continuously provides: signal processing samples and full weight samples.
        /// The mainWeightUpdateRate is used to configure the result ready notification. The full weight
        /// samples are an indication for 'result ready', there is no final display weight.
        ///     
        /// MainWeightUpdateRate = 0: The service stops the streaming and receives the result with the
        /// next call of 'CreateMainResult'.
        ///     
        /// MainWeightUpdateRate = 1..10: The service uses streaming and receives signal processing samples
        /// @(1/10)0.1 = 10Hz, ..., (1/1)=1Hz.
        /// </summary>
        byte MainWeightUpdateRate { get; set; }

        /// <summary>
        /// Gets or sets the host weight update stream rate.
        /// The loadcell continuously provides: signal processing samples and full weight samples. 
        /// The hostWeightUpdateRate is used to configure the result ready notification.
        /// The full weight samples are an indication for 'result ready'.
        ///
        /// HostWeightUpdateRate = 0: The host stops the streaming and receives the result with the
        /// next call of 'CreateHostResult'.
        ///
        /// HostWeightUpdateRate = 1..10: The service uses streaming and receives signal processing samples
        /// @(1/10)0.1 = 10Hz, ..., (1/1)=1Hz.
        /// </summary>
        byte HostWeightUpdateRate { get; set; }

        /// <summary>
        /// Gets or sets the weighing display weight update stream rate.
        ///    WeighingDisplayWeightUpdateRate = 0: The Loadcell stops the streaming.
        /// WeighingDisplayWeightUpdateRate = 1..10: The Loadcell uses streaming and receives signal
        /// processing samples @(1/10) 0.1 = 10Hz, ..., (1/1) = 1Hz.
        /// </summary>
        byte WeighingDisplayWeightUpdateRate { get; set;  }

        /// <summary>
        /// Gets or sets the weighing display weight channel.
        /// </summary>
        WeightChannel WeighingDisplayWeightChannel { get; set; }

        /// <summary>
        /// Sets or gets the update mode for sensor values. On 'OnUpdateRequest' the value has to be requested
        /// from the actual item with 'GetSensorValues'.
        /// </summary>
        SensorValuesUpdateMode SensorValuesUpdateMode { get; set; }

        /// <summary>
        /// Gets sensor values.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        SensorValues GetSensorValues();

        #endregion Common

        #region Tare

        /// <summary>
        /// Clear the tare value immediately.
        /// Raises a TareValueUpdate event to notify about the new value.
        /// </summary>
        void ClearTare();

        /// <summary>
        /// Sets the specified tare value immediately. If the unit is a custom unit
        /// and the custom unit factor is 0, the applications calculates the factor and
        /// uses it here.
        /// Raises a TareValueUpdate event to notify about the new value.
        /// </summary>
        /// <param name="tareValue">The value to be set, custom unit factor is 0 or positive.</param>
        void SetTare(WeightValue tareValue);

        /// <summary>
        /// Gets the currently applied tare value. The unit corresponds to the required display unit for the tare value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "Function calls proxy method each time.")]
        TareWeightResult GetTare();

        /// <summary>
        /// Gets the last weighing display weight.
        /// </summary>
        FullWeightSample DisplayWeight { get; }

        /// <summary>
        /// Gets or sets the weighing display weight unit.
        /// </summary> 
        WeightUnit DisplayUnit { get; set; }

        /// <summary>
        ///  Gets or sets the unit price info unit.
        /// </summary>
        WeightUnit InfoUnit { get; set; }
        #endregion Tare

        #region Host

        /// <summary>
        /// Gets the last weight at host.
        /// </summary>
        NetWeightSample HostWeight { get; }


        /// <summary>
        /// Gets or sets the host weight unit.
        /// </summary>
        WeightUnit HostUnit { get; set; }

        #endregion Host

        #region Zero / Tare

        /// <summary>
        /// Starts the zero/tare operation. The callback is called after operation completion.
        /// </summary>
        /// <param name="resultCallback">The callback action to be executed when operation successfully completed.</param>
        /// <param name="initiator">The actual initiator of the zero/tare operation.</param>
        void StartTare(Action<AdjustmentState> resultCallback, Initiator initiator);

        /// <summary>
        /// Starts the zero/tare operation without re-reading of the values and its automatic adjustment. The tare value is stored.
        /// </summary>
        /// <returns>True, if the operation succeeded, false if no valid values were available.</returns>
        bool TareImmediately();

        /// <summary>
        /// Starts the zero/tare operation. The callback is called after operation completion.
        /// </summary>
        /// <param name="resultCallback">The callback action to be executed when operation successfully completed.</param>
        /// <param name="initiator">The actual initiator of the zero/tare operation.</param>
        void StartZero(Action<AdjustmentState> resultCallback, Initiator initiator);

        /// <summary>
        /// Starts the zero/tare operation without re-reading of the values and its automatic adjustment. Prevents a fast
        /// subsequent call to zero followed by clear tare following it.
        /// </summary>
        /// <returns>True, if the operation succeeded, false if no valid values were available.</returns>
        bool ZeroImmediately();

        /// <summary>
        /// A specialized zero/tare process including internal adjustment, which is used for initial zero.
        /// </summary>
        /// <param name="resultCallback">The callback action to be executed when operation completed.</param>
        /// <param name="initiator">The actual initiator of the initial zero operation.</param>
        void StartInitialZero(Action<AdjustmentState> resultCallback, Initiator initiator);

        /// <summary>
        /// Gets the initiator of the current zero or tare operation.
        /// </summary>
        Initiator ZeroTareInitiator { get; }

        /// <summary>
        /// Gets or sets the LPU readability.
        /// </summary>
        Readability Readability { get; set; }
        #endregion

        #region External adjustment

        /// <summary>
        /// Performs an adjustment.
        /// </summary>
        /// <param name="asFoundLimit">As found limit.</param>
        /// <param name="asLeftLimit">As left limit.</param>
        /// <param name="resultCallback">Callback delegate to receive the process result.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Verified.")]
        void StartInternalAdjustment(
            decimal asFoundLimit,
            decimal asLeftLimit,
            Action<AdjustmentResult> resultCallback);

        /// <summary>
        /// Performs an automatic external adjustment.
        /// </summary>
        /// <param name="deviationLimit">Maximum deviation between LPU and verifier.</param>
        /// <param name="resultCallback">Callback delegate to receive the process result.</param>
        void StartExternalAdjustment(
            decimal deviationLimit,
            Action<AdjustmentResult> resultCallback);

        /// <summary>
        /// Performs service adjustment.
        /// </summary>
        /// <param name="method">The requested adjustment method.</param>
        /// <param name="nominalLoad">Nominal load for guided adjustment in LPU readability units.</param>
        /// <param name="resultCallback">Callback delegate to receive the process result.</param>
        /// <returns>The response (current response of the OIML weight).</returns>
        WeightValue StartServiceAdjustment(
            AdjustmentMethod method,
            WeightValue nominalLoad,
            Action<AdjustmentResult> resultCallback);

        /// <summary>
        /// Stores the information that the adjustment shall not be performed.
        /// </summary>
        void PostponeInternalAdjustment();

        /// <summary>
        /// It is used only in external adjustment. Waits for the notification that the verifier is connected and waiting for accepting external weight.
        /// The LPU then shows that the verifier is connected and ready to accept the weight.
        /// </summary>
        void ReadyForFact();

        #endregion

        #region Service Adjustment

        /// <summary>
        /// Used only in service and external  adjustment processes.
        /// Returns the adjustment weight of the LPU to the verifier as a trigger for the next step.
        /// Service Adjustment:   weighed value of the managing device 
        /// External Adjustment: either the nominal load weight or weight of the OIML reference
        /// </summary>
        /// <param name="weight">The weight to set.</param>
        void SetExternalAdjustmentWeight(WeightValue weight);

        /// <summary>
        /// Switches the adjustment mode to user adjustment.
        /// </summary>
        void SetUserAdjustment();

        /// <summary>
        /// Switches the adjustment mode to service adjustment.
        /// </summary>
        void SetServiceAdjustment();

        #endregion

        /// <summary>
        /// Gets the uptime of the LPU.
        /// </summary>
        SensorTimestamp Uptime { get; }

        /// <summary>
        /// Clears the event log.
        /// </summary>
        void Clear();

        #region Internal weights management

        /// <summary>
        /// Gets the count of internal weights in the LPU.
        /// </summary>
        byte InternalWeightCount { get; }

        /// <summary>
        /// Gets or sets the position of the internal weight.
        /// </summary>
        InternalWeightPosition InternalWeightPosition { get; set; }

        #endregion

        #region Weight query

        /// <summary>
        /// Gets the currently valid unit readability for the specified unit and the range index.
        /// </summary>
        /// <param name="unit">The weight unit to get readability for.</param>
        /// <param name="rangeIndex">Index of the weighing range.</param>
        /// <returns>
        /// The readability of the specified weight unit.
        /// </returns>
        decimal GetUnitRangeResolution(WeightUnit unit, int rangeIndex);

        #endregion

        #region Main result

        /// <summary>
        /// Starts/re-starts main result creation. The resultCallback is called when the result is created.
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds for the result creation.</param>
        /// <param name="captureDelay">Capture delay for main result in milliseconds.</param>
        /// <param name="suppressAlibiId">True, if the Alibi ID shall not be assigned to the result.</param>
        /// <param name="dosingStability">Stability just for dosing.</param>
        /// <param name="resultCallback">The result call-back method.</param>
        /// <exception cref="ArgumentNullException">resultCallback is null.</exception>
        void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, bool dosingStability, Action<MainResult> resultCallback);

        /// <summary>
        /// Gets the main result creation state.
        /// Check before request is sent. If creation not ready, return -1.
        /// Else return return State.
        /// </summary>
        ResultCreationState MainResultCreationState { get; }

        /// <summary>
        /// Cancels main result creation.
        /// </summary>
        void CancelMainResult();

        #endregion

        #region Mean value result

        /// <summary>
        /// Gets whether mean value result creation is available.
        /// </summary>
        bool IsCreateMeanValueResultAvailable { get; }

        /// <summary>
        /// Starts main result creation with mean value. The resultCallback is called when the result is created.
        /// </summary>
        /// <param name="captureDelay">Capture delay for mean value result in milliseconds.</param>
        /// <param name="captureDuration">Capture duration in milliseconds.</param>
        /// <param name="resultCallback">The result call-back method.</param>
        /// <exception cref="ArgumentNullException">resultCallback is null.</exception>
        void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResult> resultCallback);

        /// <summary>
        /// Gets the main result creation state.
        /// Check before request is sent. If creation not ready, return -1.
        /// Else return State.
        /// </summary>
        ResultCreationState MeanValueResultCreationState { get; }

        /// <summary>
        /// Cancels main result with mean value creation.
        /// </summary>
        void CancelMeanValueResult();

        #endregion

        #region Host result
        /// <summary>
        /// Starts/re-starts host result creation. The resultCallback is called when the result is created.
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds for the result creation.</param>
        /// <param name="captureDelay">Capture delay for host result in milliseconds.</param>
        /// <param name="suppressAlibiId">True, if the Alibi ID shall not be assigned to the result.</param>
        /// <param name="resultCallback">The result call-back method.</param>
        /// <exception cref="ArgumentNullException">resultCallback is null.</exception>
        void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResult> resultCallback);

        /// <summary>
        /// Gets the host result creation state.
        /// Check before request is sent. If creation not ready, return -1.
        /// Else return State.
        /// </summary>
        ResultCreationState HostResultCreationState { get; }


        /// <summary>
        /// Cancels host result creation.
        /// </summary>
        void CancelHostResult();

        #endregion

        #region Interval weighing

        /// <summary>
        /// Starts the interval weighing stream with the specified sample ratio.
        /// </summary>
        /// <param name="sampleRatio">Interval weighing sample ratio in 1/10 s.</param>
        void StartIntervalWeighingStream(ushort sampleRatio);

        /// <summary>
        /// Stops the interval weighing stream.
        /// </summary>
        void StopIntervalWeighingStream();

        #endregion

        #region Weight Observer

        /// <summary>
        /// Registers an observer requesting the weight streaming is enabled or disabled
        /// depending on whether at least one observer is registered.
        /// </summary>
        /// <param name="observer">The weight observer.</param>
        void RegisterWeightObserver(IWeightObserver observer);

        /// <summary>
        /// Releases a registered weight observer.
        /// </summary>
        /// <param name="observer">The weight observer.</param>
        void ReleaseWeightObserver(IWeightObserver observer);

        #endregion

        /// <summary>
        /// Gets the current status of the dead load.
        /// </summary>
        SignalProcessingSample CurrentDeadLoad { get; }

        #region LPU display functions

        /// <summary>
        /// Suspends the weighing display.
        /// </summary>
        /// <returns>Guid that has to be used with ResumeWeighingDisplay.</returns>
        Guid SuspendWeighingDisplay();

        /// <summary>
        /// Resumes the weighing display.
        /// </summary>
        /// <param name="resumeId">Resume task id given by SuspendWeighingDisplay.</param>
        void ResumeWeighingDisplay(Guid resumeId);

        /// <summary>
        /// Initializes a weighing display weight stream with the unit, weight channel and update
        /// rate configured in the configure LPU  dialog.
        /// </summary>
        void InitializeWeighingDisplayWeightStream();

        #endregion
    }
}
