/*
 * Runs electrostatic detection on the balance by driving a static-detection device, turning its
 * status and gram-based weighing error into this service's DetectionStatus and a milligram Weight,
 * and publishing the result through DetectionStateChanged and one-shot callbacks. StartDetection
 * checks the drip tray through the RFID reader, converts the threshold to grams and picks the
 * environment mode from the quality settings. If the pan is nearly empty it reports BelowThreshold
 * on the worker at once; otherwise it starts the device, whose completion callback updates state
 * and drains the callbacks. Status, weighing error, callbacks and the pending-reset flag are
 * shared under one lock. Activate subscribes to device, door and antistatic events that update or
 * reset the state, and Dispose unsubscribes them.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.StaticDetect
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.StaticDetection;
    using PRIRONOR.DaVinci.Devices.StaticDetection.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    using PRIRONOR.DaVinci.BusinessLogic.Settings.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using StaticDetectionStatus = PRIRONOR.DaVinci.Devices.StaticDetection.StaticDetectionStatus;
    using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
    using EnvironmentMode = PRIRONOR.DaVinci.Devices.StaticDetection.Generated.EnvironmentMode;

    #endregion

    public class StaticDetectionService : IStaticDetectionService, IActivatableService, IDisposable
    {
        #region class variables & constructors

        /// <summary>
        /// Every dependency is required and checked with ThrowIfNull, so a missing one fails
        /// construction instead of failing at first use; the service starts with status Unknown and
        /// no weighing error.
        /// </summary>
        public StaticDetectionService(
            [NotNull] IStaticDetection staticDetectionDevice, [NotNull] IBridgeInfo bridgeInfo,
            [NotNull] ILoadcellSettings loadcellSettings, [NotNull] ILoadcell loadcell,
            [NotNull] IQualityManagementSettings qualityManagementSettings,
            [NotNull] IDoorAutomationService doorAutomationService,
            [NotNull] IAntistaticService readOnlyAntistaticService, [NotNull] IWorker worker,
            [NotNull] IRfidReaderDevice smartScanRfidReader)
        {
            _staticDetectionDevice = staticDetectionDevice.ThrowIfNull("staticDetectionDevice");
            _bridgeInfo = bridgeInfo.ThrowIfNull("bridgeInfo");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _loadcell = loadcell.ThrowIfNull("loadcell");
            _qualityManagementSettings = qualityManagementSettings.ThrowIfNull("qualityManagementSettings");
            _doorAutomationService = doorAutomationService.ThrowIfNull("doorAutomationService");
            _readOnlyAntistaticService = readOnlyAntistaticService.ThrowIfNull("readOnlyAntistaticService");
            _worker = worker.ThrowIfNull("worker");
            _smartScanRfidReader = smartScanRfidReader.ThrowIfNull("smartScanRfidReader");

            // Writes the field rather than the property, so no DetectionStateChanged event is
            // raised from inside the constructor.
            _detectionStatus = DetectionStatus.Unknown;
            WeighingError = null;
        }

        #endregion

        #region IStaticDetectionService

        /// <summary>
        /// Stored in the quality management settings, not in this service; StartDetection reads it
        /// on each call to choose Robust or Normal environment mode.
        /// </summary>
        public bool RobustStaticDetectionModeEnabled
        {
            get { return _qualityManagementSettings.RobustStaticDetectionModeEnabled; }
            set { _qualityManagementSettings.RobustStaticDetectionModeEnabled = value; }
        }

        /// <summary>
        /// Order matters: the drip tray check and the threshold conversion can throw before
        /// anything is started, and the empty-pan shortcut means the device is never asked to run
        /// for a nearly empty pan.
        /// </summary>
        public void StartDetection(Weight threshold)
        {
            AssertCorrectTripTrayIsMounted();

            decimal thresholdInGram = GetThresholdInGram(threshold);

            EnvironmentMode envMode = RobustStaticDetectionModeEnabled
                ? EnvironmentMode.Robust
                : EnvironmentMode.Normal;

            Log.DebugFormat(
                "Start electrostatic detection: Weight error threshold: {0} g, EnvironmentMode: {1}", thresholdInGram,
                envMode);

            // Null when there is no display weight or no usable gross value; a null never counts
            // as empty, so such a case still goes to the device.
            decimal? grossWeightValueInGram = GetGrossWeightValueInGram();
            if (IsGrossWeightTreatedAsEmpty(grossWeightValueInGram))
            {
                // In case empty pan loadcell values very close to zero are measured, we have to ignore that during
                // threshold check
                SetSuccessfulStateAndCallRegisteredCallbacks(grossWeightValueInGram.Value);
                return;
            }

            // The device reports completion through OnStaticDetectionFinished, which updates the
            // state and then runs and clears the registered callbacks.
            _staticDetectionDevice.StartDetection(
                thresholdInGram, envMode, OnStaticDetectionFinished);
        }

        /// <summary>
        /// Throws whenever the RFID reader reports itself available, the same condition that
        /// IsWrongDripTrayMounted exposes and that makes IsStaticDetectionAvailable false.
        /// </summary>
        private void AssertCorrectTripTrayIsMounted()
        {
            if (_smartScanRfidReader.IsAvailable)
            {
                throw new SpectraOperationFailedException("Wrong drip tray mounted. ESD drip tray is required.");
            }
        }

        /// <summary>
        /// Reads the current display sample, extracts the gross value and converts it from the
        /// sample's own unit into grams; any missing piece yields null.
        /// </summary>
        private decimal? GetGrossWeightValueInGram()
        {
            decimal? grossWeightValueInGram = null;
            FullWeightSample fullWeightSample = _loadcell.DisplayWeight;
            if (fullWeightSample != null)
            {
                decimal? grossWeightValue = WeightHelper.GetWeightValue(fullWeightSample.GrossValue.Value);
                if (grossWeightValue.HasValue)
                {
                    grossWeightValueInGram = fullWeightSample.Properties.Unit.ConvertTo(
                        WeightUnit.Gram, grossWeightValue);
                }
            }

            return grossWeightValueInGram;
        }

        private bool IsGrossWeightTreatedAsEmpty(decimal? grossWeightValueInGram)
        {
            // Example: a BalanceResolution of 0.0001 gives a limit of 0.01, so a gross reading of
            // 0.004 g is treated as empty while 0.02 g is not; negative readings are also below
            // the limit.
            decimal minimumWeightInGram = _loadcellSettings.BalanceResolution * 100;
            // In case empty pan loadcell values very close to zero are measured, we have to ignore that during
            // threshold check
            if (grossWeightValueInGram.HasValue && grossWeightValueInGram.Value < minimumWeightInGram)
            {
                return true;
            }

            return false;
        }

        // Ensure that server code is executed synchronously (if method is executed from a thread pool thread)
        private void SetSuccessfulStateAndCallRegisteredCallbacks(decimal grossWeightValueInGram)
        {
            // The gross weight is passed on as the weighing error, so listeners receive the
            // near-zero pan reading converted to milligrams, for example 0.004 g becomes 4 mg.
            _worker.DoTask(
                () =>
                    {
                        UpdateDetectionState(
                            "StartDetection() - Immediate ok", StaticDetectionStatus.BelowThreshold,
                            grossWeightValueInGram);
                        CallRegisteredStaticDetectionCallbacks(
                            StaticDetectionStatus.BelowThreshold, grossWeightValueInGram);
                    });
        }

        /// <summary>
        /// A SpectraException from the async result becomes status Error with no weighing error;
        /// other exception types are not caught here. No device status maps to Error, so this path
        /// is the only one that produces it.
        /// </summary>
        private void OnStaticDetectionFinished(AsyncResult<StaticDetectionResult> result)
        {
            StaticDetectionResult staticDetectionResult;
            try
            {
                result.RethrowException();
                staticDetectionResult = result.Result;
            }
            catch (SpectraException)
            {
                // The properties are set directly here rather than through UpdateDetectionState,
                // so a pending reset after cancel is not consumed on this path.
                WeighingError = null;
                DetectionStatus = DetectionStatus.Error;
                LogStaticDetectionStatus(
                    "StartDetection() - OnStaticDetectionFinished", DetectionStatus, WeighingError);
                CallRegisteredStaticDetectionCallbacks(DetectionStatus, WeighingError);
                return;
            }

            // State is updated before the callbacks run, so a callback that reads DetectionStatus
            // or WeighingError sees the new result.
            UpdateDetectionState(
                "StartDetection() - OnStaticDetectionFinished", staticDetectionResult.StaticDetectionStatus,
                staticDetectionResult.WeighingError);
            CallRegisteredStaticDetectionCallbacks(
                staticDetectionResult.StaticDetectionStatus, staticDetectionResult.WeighingError);
        }

        /// <summary>
        /// Unlike UpdateDetectionState, this overload always builds a Weight from the gram value,
        /// even for statuses such as Running or Stopped.
        /// </summary>
        private void CallRegisteredStaticDetectionCallbacks(
            StaticDetectionStatus staticDetectionStatus, decimal weighingErrorInGram)
        {
            DetectionStatus detectionStatusSimple = ConvertToStatus(staticDetectionStatus);
            Weight weighingError = ConvertToWeighingError(weighingErrorInGram);
            CallRegisteredStaticDetectionCallbacks(detectionStatusSimple, weighingError);
        }

        /// <summary>
        /// Callbacks are one-shot: the list is copied and cleared under the lock and invoked
        /// outside it. Every callback registered so far fires once with this result, and one added
        /// while they run waits for the next completion.
        /// </summary>
        private void CallRegisteredStaticDetectionCallbacks(
            DetectionStatus detectionStatus, Weight weighingError)
        {
            List<Action<DetectionStatus, Weight>> currentStaticDetectionFinishedCallbacks;
            lock (_lock)
            {
                currentStaticDetectionFinishedCallbacks = _staticDetectionFinishedCallbacks.ToList();
                _staticDetectionFinishedCallbacks.Clear();
            }

            foreach (Action<DetectionStatus, Weight> currentStaticDetectionFinishedCallback
                in currentStaticDetectionFinishedCallbacks)
            {
                currentStaticDetectionFinishedCallback(detectionStatus, weighingError);
            }
        }

        /// <summary>
        /// The callback is registered before StartDetection runs, so if that call throws, the
        /// callback stays registered and is invoked with the result of the next detection that
        /// completes.
        /// </summary>
        public void StartDetection(
            Weight threshold, Action<DetectionStatus, Weight> staticDetectionFinishedCallback)
        {
            lock (_lock)
            {
                _staticDetectionFinishedCallbacks.Add(staticDetectionFinishedCallback);
            }

            StartDetection(threshold);
        }

        /// <summary>
        /// Only asks the device to cancel; the service state is not changed here and follows
        /// whatever status the device reports afterwards.
        /// </summary>
        public void CancelDetection()
        {
            AssertCorrectTripTrayIsMounted();

            Log.Debug("Cancel electrostatic detection");
            _staticDetectionDevice.CancelDetection();
        }

        /// <summary>
        /// The lock is held across the Running check and the flag update, so a Stopped status from
        /// the device, which UpdateDetectionState handles under the same lock, cannot slip in
        /// between. When Running, the later Stopped is turned into a reset; otherwise the reset
        /// happens at once.
        /// </summary>
        public void CancelDetectionAndResetStaticDetectionState()
        {
            AssertCorrectTripTrayIsMounted();

            lock (_lock)
            {
                if (DetectionStatus == DetectionStatus.Running)
                {
                    Log.Debug("Cancel electrostatic detection");
                    _staticDetectionDevice.CancelDetection();
                    _resetAfterCancel = true;
                }
                else
                {
                    ResetStaticDetectionState();
                }
            }
        }

        /// <summary>
        /// Reads and writes go through the lock. The setter raises DetectionStateChanged only on an
        /// actual change, and does so after leaving its own lock block.
        /// </summary>
        public DetectionStatus DetectionStatus
        {
            get
            {
                DetectionStatus detectionStatus;
                lock (_lock)
                {
                    detectionStatus = _detectionStatus;
                }

                return detectionStatus;
            }

            private set
            {
                lock (_lock)
                {
                    if (_detectionStatus == value)
                    {
                        return;
                    }

                    _detectionStatus = value;
                }

                FireDetectionStateChanged();
            }
        }

        /// <summary>
        /// Setting this raises no event, so callers set it before DetectionStatus so that the event
        /// built from the getters carries the new error.
        /// </summary>
        public Weight WeighingError
        {
            get
            {
                Weight weighingError;
                lock (_lock)
                {
                    weighingError = _weighingError;
                }

                return weighingError;
            }

            private set
            {
                lock (_lock)
                {
                    _weighingError = value;
                }
            }
        }

        /// <summary>
        /// True only when the model and the hardware both support detection and no RFID reader,
        /// meaning no wrong drip tray, is present.
        /// </summary>
        public bool IsStaticDetectionAvailable
        {
            get { return IsSupportedByBalanceModel && IsSupportedByBalanceHardware && !_smartScanRfidReader.IsAvailable; }
        }

        public bool IsSupportedByBalanceModel
        {
            // Requires a DataBridge that is not an XSR bridge.
            get { return _bridgeInfo.BridgeType == BridgeType.DataBridge && !_bridgeInfo.IsXsrBridge; }
        }

        public bool IsSupportedByBalanceHardware
        {
            get
            {
                // The device must be available and report either the real service or the
                // simulation service type; any other type counts as unsupported.
                if (_staticDetectionDevice.IsAvailable)
                {
                    StaticDetectionServiceType staticDetectionServiceType = _staticDetectionDevice.StaticDetectionServiceType;
                    if (staticDetectionServiceType == StaticDetectionServiceType.Service ||
                        staticDetectionServiceType == StaticDetectionServiceType.SimulationService)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsWrongDripTrayMounted
        {
            get { return _smartScanRfidReader.IsAvailable; }
        }

        /// <summary>
        /// Raised only from the DetectionStatus setter when the status changes; a change to
        /// WeighingError alone raises nothing.
        /// </summary>
        public event EventHandler<StaticDetectionStatusEventArgs> DetectionStateChanged;

        #endregion

        #region IActivatableService

        /// <summary>
        /// Activate and Deactivate subscribe and unsubscribe the same three handlers, so Activate
        /// followed by Deactivate leaves no subscriptions; calling Activate twice would subscribe
        /// each handler twice.
        /// </summary>
        public void Activate()
        {
            _staticDetectionDevice.DetectionStateChanged += OnStaticDetectionDeviceDetectionStateChanged;
            _doorAutomationService.AutomatedDoorCommandStarted += OnDoorAutomationServiceAutomatedDoorCommandStarted;
            _readOnlyAntistaticService.PropertyChanged += OnAntistaticServicePropertyChanged;
        }

        public void Deactivate()
        {
            _staticDetectionDevice.DetectionStateChanged -= OnStaticDetectionDeviceDetectionStateChanged;
            _doorAutomationService.AutomatedDoorCommandStarted -= OnDoorAutomationServiceAutomatedDoorCommandStarted;
            _readOnlyAntistaticService.PropertyChanged -= OnAntistaticServicePropertyChanged;
        }

        /// <summary>
        /// Status pushes from the device go through the same update path as completion results;
        /// they are dropped once the service is disposed.
        /// </summary>
        private void OnStaticDetectionDeviceDetectionStateChanged(
            object sender, DataEventArgs<StaticDetectionResult> detectionStateEventArgs)
        {
            if (_disposed)
            {
                return;
            }

            StaticDetectionResult staticDetectionResult = detectionStateEventArgs.Data;
            UpdateDetectionState(
                "OnStaticDetectionDeviceDetectionStateChanged()", staticDetectionResult.StaticDetectionStatus,
                staticDetectionResult.WeighingError);
        }

        /// <summary>
        /// A weighing error is kept only for result statuses such as BelowThreshold,
        /// ThresholdExceeded, contacts open and Unstable; Unknown, Running, Stopped and
        /// NotAvailable store null.
        /// </summary>
        private void UpdateDetectionState(
            string callerInfo, StaticDetectionStatus staticDetectionStatus, decimal weighingErrorInGram)
        {
            DetectionStatus detectionStatusSimple = ConvertToStatus(staticDetectionStatus);
            Weight weighingError = null;
            switch (detectionStatusSimple)
            {
                case DetectionStatus.Unknown:
                case DetectionStatus.Running:
                case DetectionStatus.Stopped:
                case DetectionStatus.NotAvailable:
                    break;
                default:
                    weighingError = ConvertToWeighingError(weighingErrorInGram);
                    break;
            }

            // The status setter is called while _lock is held here, so DetectionStateChanged
            // handlers run under the lock on this path.
            lock (_lock)
            {
                WeighingError = weighingError;
                // A Stopped status after CancelDetectionAndResetStaticDetectionState becomes a
                // reset to Unknown, and the flag is cleared so only this one Stopped is turned
                // into a reset.
                if (detectionStatusSimple == DetectionStatus.Stopped && _resetAfterCancel)
                {
                    ResetStaticDetectionState();
                    _resetAfterCancel = false;
                }
                else
                {
                    DetectionStatus = detectionStatusSimple;
                }
            }

            LogStaticDetectionStatus(callerInfo, detectionStatusSimple, weighingError);
        }

        /// <summary>
        /// Running is logged at debug level and every other status at info level; a null error is
        /// written as n/a.
        /// </summary>
        private static void LogStaticDetectionStatus(
            string callerInfo, DetectionStatus detectionStatus, Weight weighingError)
        {
            string message = "{0}: Detection status: {1}, Weighing error: {2}".FormatInvariant(
                callerInfo, detectionStatus, weighingError != null ? weighingError.ToString() : "n/a");

            if (detectionStatus == DetectionStatus.Running)
            {
                Log.Debug(message);
            }
            else
            {
                Log.Info(message);
            }
        }

        /// <summary>
        /// Builds a gram Weight with the loadcell precision as its precision argument and converts
        /// it to milligrams, for example 0.0123 g becomes 12.3 mg.
        /// </summary>
        private Weight ConvertToWeighingError(decimal weighingErrorInGram)
        {
            Weight weighingError = Weight.Create(
                weighingErrorInGram, (int) _loadcellSettings.BalancePrecision, WeightUnit.Gram)
                                         .ConvertTo(WeightUnit.Milligram);
            return weighingError;
        }

        /// <summary>
        /// The start of any automated door command clears the last result unless a detection is
        /// still running.
        /// </summary>
        private void OnDoorAutomationServiceAutomatedDoorCommandStarted(object sender, EventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            if (DetectionStatus != DetectionStatus.Running)
            {
                ResetStaticDetectionState();
            }
        }

        /// <summary>
        /// Resets only when IsDischargingInternal is the notified property and is now true; a
        /// change back to false leaves the state alone.
        /// </summary>
        private void OnAntistaticServicePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (_disposed)
            {
                return;
            }

            if (propertyChangedEventArgs.IsPropertyNotified("IsDischargingInternal"))
            {
                if (_readOnlyAntistaticService.IsDischargingInternal)
                {
                    ResetStaticDetectionState();
                }
            }
        }

        /// <summary>
        /// The error is cleared before the status, so the event raised by the status change already
        /// carries a null error. A status that is already Unknown raises no event.
        /// </summary>
        private void ResetStaticDetectionState()
        {
            WeighingError = null;
            DetectionStatus = DetectionStatus.Unknown;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Maps each device status to the matching service status; any unlisted device value
        /// becomes Unknown.
        /// </summary>
        private static DetectionStatus ConvertToStatus(StaticDetectionStatus statusFromDevice)
        {
            switch (statusFromDevice)
            {
                case StaticDetectionStatus.BelowThreshold:
                    return DetectionStatus.BelowThreshold;
                case StaticDetectionStatus.NotAvailable:
                    return DetectionStatus.NotAvailable;
                case StaticDetectionStatus.LowerContactsOpen:
                    return DetectionStatus.LowerContactsOpen;
                case StaticDetectionStatus.Running:
                    return DetectionStatus.Running;
                case StaticDetectionStatus.UpperContactsOpen:
                    return DetectionStatus.UpperContactsOpen;
                case StaticDetectionStatus.Stopped:
                    return DetectionStatus.Stopped;
                case StaticDetectionStatus.ThresholdExceeded:
                    return DetectionStatus.ThresholdExceeded;
                case StaticDetectionStatus.Unstable:
                    return DetectionStatus.Unstable;
                case StaticDetectionStatus.Unknown:
                    return DetectionStatus.Unknown;
                default:
                    return DetectionStatus.Unknown;
            }
        }

        /// <summary>
        /// Rejects a null threshold and any unit that cannot convert to grams, then converts the
        /// value, for example 5 mg becomes 0.005 g.
        /// </summary>
        private static decimal GetThresholdInGram(Weight threshold)
        {
            threshold.ThrowIfNull("threshold");
            if (!threshold.Unit.CanConvert(WeightUnit.Gram))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture, "Cannot convert unit {0} into {1}.", threshold.Unit,
                        WeightUnit.Gram),
                    "threshold");
            }

            decimal thresholdInGram = threshold.Unit.ConvertTo(WeightUnit.Gram, threshold.Value).Value;
            return thresholdInGram;
        }

        /// <summary>
        /// Copies the delegate to a local so an unsubscribe on another thread between the null
        /// check and the call cannot cause a null invocation; the arguments are read again through
        /// the getters.
        /// </summary>
        private void FireDetectionStateChanged()
        {
            var handler = DetectionStateChanged;
            if (handler != null)
            {
                handler(
                    this,
                    new StaticDetectionStatusEventArgs(DetectionStatus, WeighingError));
            }
        }
        #endregion

        #region class variables & constructors

        private static readonly ILog Log = LogManager.GetLogger(typeof(StaticDetectionService));

        /// <summary>
        /// Pending one-shot completion callbacks, guarded by _lock and cleared each time they are
        /// invoked.
        /// </summary>
        private readonly List<Action<DetectionStatus, Weight>> _staticDetectionFinishedCallbacks =
            new List<Action<DetectionStatus, Weight>>();

        private readonly IStaticDetection _staticDetectionDevice;
        private readonly IBridgeInfo _bridgeInfo;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ILoadcell _loadcell;
        private readonly IQualityManagementSettings _qualityManagementSettings;
        private readonly IDoorAutomationService _doorAutomationService;
        private readonly IAntistaticService _readOnlyAntistaticService;
        /// <summary>
        /// Guards the status, the weighing error, the callback list and the pending-reset flag.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IWorker _worker;
        private readonly IRfidReaderDevice _smartScanRfidReader;

        private DetectionStatus _detectionStatus;
        private Weight _weighingError;
        /// <summary>
        /// Volatile because the event handlers read it without taking the lock.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Set when a cancel is requested while Running and consumed by the next Stopped status in
        /// UpdateDetectionState.
        /// </summary>
        private bool _resetAfterCancel;

        #endregion

        public void Dispose()
        {
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call with disposing true does any work; the flag is set before
        /// Deactivate, so handlers that are already running return early.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                Deactivate();
            }
        }
    }
}
