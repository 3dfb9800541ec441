/*
 * Runs a sample changer found among the connected USB peripherals and moves it through a
 * reservation manager. It finds the device once the peripheral manager's first enumeration is
 * done, hooks its connection and move events, and registers it so that callers can reserve it.
 * Most move methods report through async callbacks, and FindNextVial chains moves until the load
 * cell shows a vial. Vial detection compares a stable dead-load reading with the starting weight
 * stored by SetInitialDeadLoad. Shared state (device, status, device info, search state) is
 * guarded by one lock, and events are raised outside it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger
{
    /// <summary>
    /// Service for SampleChanger sample changer.
    /// </summary>
    public class SampleChangerService : ISampleChangerService, IReservableResource<Guid>, IOptionalModuleProvider, IDisposable
    {
        /// <summary>
        /// Number of slots on the tray, which is also the modulus for all position arithmetic.
        /// Valid positions are 0 to 30.
        /// </summary>
        private const int MaxSampleChangerPositions = 31;
        /// <summary>
        /// Highest valid position index (30). It is the default last position for FindNextVial and
        /// the upper bound shown in range errors.
        /// </summary>
        private const int SampleChangerPositions = 31 - 1;
        /// <summary>
        /// Minimum weight gain over the starting dead load, in grams, that counts as a vial in
        /// DetectVial.
        /// </summary>
        private const int MinVialWeightInGram = 1;

        private static readonly ILog Log = LogManager.GetLogger(typeof (SampleChangerService));

        /// <summary>
        /// Guards the device reference, status, ready flag, device info and FindNextVial state,
        /// which are read and written from caller threads and device callbacks.
        /// </summary>
        private readonly object _lock = new object();

        private readonly IReservationManager<ISampleChangerDevice> _reservationManager;
        private readonly IPeripheralManager _peripheralManager;
        private readonly ILoadcell _loadcell;
        private readonly ILocalization _localization;

        /// <summary>
        /// Set by DetectSampleChanger and cleared by ReleaseResources. Null means no sample changer
        /// is available, and most public methods then throw or fault their callback.
        /// </summary>
        private ISampleChangerDevice _sampleChangerDevice;
        private SampleChangerStatus _sampleChangerStatus;
        private bool _isReady;
        private DeviceInfo _deviceInfo;
        /// <summary>
        /// Gross weight in grams stored by SetInitialDeadLoad. DetectVial compares later readings
        /// against it and reports Unknown while it has no value.
        /// </summary>
        private decimal? _initialDeadLoadInGram;
        /// <summary>
        /// Tracks a running FindNextVial so that a cancel arriving between device moves can be
        /// recorded here rather than sent to an idle device.
        /// </summary>
        private FindNextVialState _findNextVialState;

        public event EventHandler<SampleChangerStatusEventArgs> SampleChangerStatusUpdated;
        public event EventHandler<SampleChangerMoveEventArgs> SampleChangerMoveResultUpdated;
        public event EventHandler<SampleChangerMoveRequestedEventArgs> SampleChangerMoveRequested;
        public event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> SampleChangerConnectionStateChanged;
        
        public SampleChangerService(IReservationManager<ISampleChangerDevice> reservationManager, IPeripheralManager peripheralManager, ILoadcell loadcell, ILocalization localization)
        {
            _reservationManager = reservationManager.ThrowIfNull("reservationManager");
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            _loadcell = loadcell.ThrowIfNull("loadcell");
            _localization = localization.ThrowIfNull("localization");
        }

        /// <summary>
        /// Defers detection until the peripheral manager has finished its first enumeration. The
        /// callback is completed whether or not a sample changer was found.
        /// </summary>
        public void Activate(AsyncCallback callback)
        {
            _peripheralManager.ExecuteAfterInitialEnumeration(enumerationDone => DetectSampleChanger(callback, enumerationDone));
        }

        /// <summary>
        /// If exactly one sample changer is connected, stores it, builds its device info,
        /// subscribes to its events and registers it for reservation. SingleOrDefault throws when
        /// more than one is present, and that exception, like any other, faults the callback
        /// instead of escaping.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DetectSampleChanger(AsyncCallback callback, bool enumerationDone)
        {
            try
            {
                if (enumerationDone)
                {
                    var sampleChanger = _peripheralManager.ConnectedUsbPeripherals.SingleOrDefault(p => p.PeripheralType == PeripheralType.SampleChanger);
                    if (sampleChanger != null)
                    {
                        IUsbRpcPeripheral usbRpcPeripheral;
                        lock (_lock)
                        {
                            // The connected peripheral is cast to both the device interface and
                            // the USB RPC interface. A peripheral typed as SampleChanger is
                            // expected to implement both, or the cast throws and the callback is
                            // faulted.
                            _sampleChangerDevice = (ISampleChangerDevice) sampleChanger;
                            usbRpcPeripheral = (IUsbRpcPeripheral) sampleChanger;
                            CreateDeviceInfo();

                            usbRpcPeripheral.ConnectionStateChanged += OnSampleChangerUsbRpcPeripheralConnectionStateChanged;
                            _sampleChangerDevice.SampleChangerMoveFinished += OnSampleChangerDeviceSampleChangerMoveFinished;
                        }
                        // Registration happens outside the lock and after the event hooks are
                        // attached, so a reservation can only target a device that is already
                        // wired up.
                        _reservationManager.RegisterSubject(_sampleChangerDevice);
                    }
                }
                AsyncResult.NotifyCompleted(callback);
            }
            catch (Exception exception)
            {
                Log.Error("Detecting sample changer failed.", exception);
                AsyncResult.NotifyFaulted(callback, exception);
            }
        }

        /// <summary>
        /// Builds device info only when the device software is up to date and node information is
        /// present. In any other case the previous value is kept, which is null until a first
        /// successful call.
        /// </summary>
        private void CreateDeviceInfo()
        {
            if (((IUpdateableDevice)_sampleChangerDevice).SoftwareStatus == DeviceSoftwareStatus.UpToDate)
            {
                var device = _sampleChangerDevice as IUsbRpcPeripheral;

                if (device != null && device.NodeInformation != null)
                {
                    _deviceInfo =
                    new DeviceInfo(DeviceType.SampleChanger,
                                new DeviceSoftwareInfo(device.NodeInformation.Name, device.NodeInformation.SoftwareNumber,
                                device.NodeInformation.SoftwareVersion,
                                device.NodeInformation.HardwareNumber.ToString(CultureInfo.InvariantCulture)),
                                device.NodeInformation.SerialNumber);
                }
            }
        }

        /// <summary>
        /// A reconnect can carry updated node information, so device info is rebuilt on Connected
        /// before the state change is forwarded to subscribers.
        /// </summary>
        void OnSampleChangerUsbRpcPeripheralConnectionStateChanged(object sender, StateChangedEventArgs<UsbRpcPeripheralConnectionState> stateChangedEventArgs)
        {
            if (stateChangedEventArgs.State == UsbRpcPeripheralConnectionState.Connected)
            {
                CreateDeviceInfo();
            }

            SampleChangerConnectionStateChanged.Raise(this, new StateChangedEventArgs<UsbRpcPeripheralConnectionState>(stateChangedEventArgs.State));
        }

        /// <summary>
        /// Forwards the device's move result under this service as sender.
        /// </summary>
        private void OnSampleChangerDeviceSampleChangerMoveFinished(object sender, SampleChangerMoveEventArgs eventArgs)
        {
            SampleChangerMoveResultUpdated.Raise(this, new SampleChangerMoveEventArgs(eventArgs.Result));
        }
        
        public void Deactivate()
        {
            ReleaseResources();
        }

        public bool IsSampleChangerAvailable
        {
            get
            {
                lock (_lock)
                {
                    return _sampleChangerDevice != null;
                }
            }
        }

        public bool IsReady
        {
            get
            {
                lock (_lock)
                {
                    return _isReady;
                }
            }
        }

        /// <summary>
        /// Null means no device is registered. Otherwise the live state is read from the USB RPC
        /// side of the device.
        /// </summary>
        public UsbRpcPeripheralConnectionState? ConnectionState
        {
            get
            {
                lock (_lock)
                {
                    return _sampleChangerDevice != null ? ((IUsbRpcPeripheral)_sampleChangerDevice).ConnectionState : (UsbRpcPeripheralConnectionState?) null;
                }
            }
        }

        public DeviceInfo DeviceInfo
        {
            get
            {
                lock (_lock)
                {
                    return _deviceInfo;
                }
            }
        }

        /// <summary>
        /// Lists no module when no device is available, and one sample changer entry otherwise.
        /// </summary>
        public IEnumerable<OptionalModuleInfo> OptionalModuleInfos
        {
            get
            {
                if (!IsSampleChangerAvailable)
                {
                    return new List<OptionalModuleInfo>();
                }

                DeviceSoftwareInfo deviceSoftwareInfo;
                lock (_lock)
                {
                    deviceSoftwareInfo = _deviceInfo != null ? _deviceInfo.SoftwareInfo : null;
                }
                // Version and hardware id stay null when device info was never built, for example
                // because the software was not up to date.
                var version = deviceSoftwareInfo != null ? deviceSoftwareInfo.Version : null;
                var hardwareId = deviceSoftwareInfo != null ? deviceSoftwareInfo.HardwareId : null;

                var sampleChanger = new OptionalModuleInfo(_localization.Translate("{GlobalDeviceTypeModulusSampleChanger}"), true, version, hardwareId);
                return new List<OptionalModuleInfo> { sampleChanger };
            }
        }

        /// <summary>
        /// Passes the current device, possibly null, to the reservation manager, which reports the
        /// reservation id through the callback.
        /// </summary>
        public void Reserve(int timeout, AsyncCallback<Guid> onResourceReserved)
        {
            ISampleChangerDevice sampleChangerDevice;
            lock (_lock)
            {
                sampleChangerDevice = _sampleChangerDevice;
            }
            _reservationManager.Reserve(sampleChangerDevice, timeout, onResourceReserved);
        }

        public void Release(Guid reservationId)
        {
            _reservationManager.Release(reservationId);
        }

        /// <summary>
        /// Unlike the move methods, an absent device faults the callback here instead of throwing.
        /// </summary>
        public void Initialize(Guid reservationId, AsyncCallback<SampleChangerInitializeResult> onInitializeFinished)
        {
            if (!IsSampleChangerAvailable)
            {
                AsyncResult<SampleChangerInitializeResult>.NotifyFaulted(onInitializeFinished, new SpectraOperationFailedException("Sample changer not available"));
            }
            else
            {
                // The device is looked up by reservation id, so only the reservation holder can
                // drive it.
                var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);

                sampleChangerDevice.Initialize(asyncResult =>
                                                   {
                                                       // Both a faulted call and a completed call with a
                                                       // non-success result count as failure.
                                                       var success = asyncResult.Status == AsyncResultStatus.Completed &&
                                                                     asyncResult.Result == SampleChangerInitializeResult.Success;

                                                       // A successful initialization does not set Ready.
                                                       // Only SetInitialDeadLoad does that, and until it
                                                       // succeeds this InitializationError status makes the
                                                       // move and cancel methods refuse.
                                                       if (!success)
                                                       {
                                                           SetStatusAndNotify(SampleChangerStatus.InitializationError);
                                                       }

                                                       onInitializeFinished(asyncResult);
                                                   });
            }
        }

        /// <summary>
        /// Records the empty-tray weight that later vial detection compares against. It is the only
        /// path to Ready status, and it reports InitializationError when no usable reading exists.
        /// </summary>
        public void SetInitialDeadLoad()
        {
            var deadLoad = _loadcell.CurrentDeadLoad;
            // Updating readings are accepted for the starting weight, unlike DetectVial, which
            // needs a stable one.
            // The load cell reports a usable reading, updating or stable, as Available.
            if (deadLoad != null && deadLoad.Status == WeightStatus.Available)
            {
                // If the value does not parse, the field becomes null while the status still turns
                // Ready, and DetectVial then reports Unknown.
                _initialDeadLoadInGram = NumberHelper.ParseDecimal(deadLoad.Value);
                SetStatusAndNotify(SampleChangerStatus.Ready);
            }
            else
            {
                SetStatusAndNotify(SampleChangerStatus.InitializationError);
                // An empty status is logged when the load cell gave no reading at all.
                var weightStatus = deadLoad == null ? string.Empty : deadLoad.Status.ToString();
                Log.WarnFormat("SetInitialDeadLoad: InitialDeadLoadInGram not set. Current deadload status: {0}", weightStatus);
            }
        }

        /// <summary>
        /// Reads from the stored device directly and needs no reservation. Setting the distance
        /// does need one.
        /// </summary>
        public int GetAdjustmentDistance()
        {
            AssertResourceAccess();
            ISampleChangerDevice sampleChangerDevice;
            lock (_lock)
            {
                sampleChangerDevice = _sampleChangerDevice;
            }
            return sampleChangerDevice.GetLightBarrierHomePosDistance();
        }

        public void SetAdjustmentDistance(Guid reservationId, int distanceInSteps)
        {
            AssertResourceAccess();
            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            sampleChangerDevice.SetLightBarrierHomePosDistance(distanceInSteps);
        }

        /// <summary>
        /// Checks connection and status first and reports those failures through the callback. With
        /// no device at all, the connection check throws InvalidOperationException instead.
        /// </summary>
        public void Move(Guid reservationId, MoveDirection direction, int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            if (!IsSampleChangerConnected())
            {
                NotifyNotConnected(onMoveFinished);
                return;
            }

            if (IsStatusInitializationError)
            {
                NotifyInitializationFailed(onMoveFinished);
                return;
            }

            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            switch (direction)
            {
                case MoveDirection.Clockwise:
                    // Clockwise lowers the position index, so the announced target uses a negative
                    // offset.
                    OnSampleChangerRelativeMoveRequested(sampleChangerDevice, -numberOfPositions);
                    sampleChangerDevice.MoveClockwise(numberOfPositions, onMoveFinished);
                    break;
                case MoveDirection.Counterclockwise:
                    OnSampleChangerRelativeMoveRequested(sampleChangerDevice, numberOfPositions);
                    sampleChangerDevice.MoveCounterclockwise(numberOfPositions, onMoveFinished);
                    break;
                // An undefined direction throws synchronously after the checks, and no move is
                // started.
                default:
                    // may not be reachable
                    var message = "Enum value {0}.{1} is not supported.".FormatInvariant(typeof(MoveDirection).Name, direction);
                    throw new ArgumentOutOfRangeException(message);
            }
        }

        /// <summary>
        /// Works like Move but turns a completed move into a vial detection result by weighing at
        /// the new position.
        /// </summary>
        public void MoveWithVialDetection(Guid reservationId, MoveDirection direction, int numberOfPositions, AsyncCallback<VialDetectionResult> onMoveFinished)
        {
            if (!IsSampleChangerConnected())
            {
                NotifyNotConnected(onMoveFinished);
                return;
            }

            if (IsStatusInitializationError)
            {
                NotifyInitializationFailed(onMoveFinished);
                return;
            }

            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            switch (direction)
            {
                case MoveDirection.Clockwise:
                    OnSampleChangerRelativeMoveRequested(sampleChangerDevice, -numberOfPositions);
                    sampleChangerDevice.MoveClockwise(numberOfPositions, HandleMoveFinishedDetectVial(onMoveFinished));
                    break;
                case MoveDirection.Counterclockwise:
                    OnSampleChangerRelativeMoveRequested(sampleChangerDevice, numberOfPositions);
                    sampleChangerDevice.MoveCounterclockwise(numberOfPositions, HandleMoveFinishedDetectVial(onMoveFinished));
                    break;
                default:
                    // may not be reachable
                    var message = "Enum value {0}.{1} is not supported.".FormatInvariant(typeof(MoveDirection).Name, direction);
                    throw new ArgumentOutOfRangeException(message);
            }
        }

        /// <summary>
        /// Wraps a vial-detection callback as a move callback. Completed moves go through
        /// HandleSampleChangerMoveCompletedResult, and failures are rethrown so that only
        /// SpectraException reaches the caller as a non-completed result. Any other exception
        /// propagates out of the device's callback.
        /// </summary>
        private AsyncCallback<SampleChangerMoveResult>
            HandleMoveFinishedDetectVial(AsyncCallback<VialDetectionResult> onMoveFinished)
        {
            return result => result.HandleWithNotCompleted(
                completedResult => HandleSampleChangerMoveCompletedResult(completedResult.Result, onMoveFinished),
                notCompletedResult =>
                {
                    try
                    {
                        notCompletedResult.RethrowException();
                    }
                    catch (SpectraException)
                    {
                        notCompletedResult.NotifyInheritNotCompleted(onMoveFinished, exception => exception);
                    }
                });
        }

        /// <summary>
        /// Raises MoveRequested with the position expected after a relative move. Adding 31 before
        /// the modulo keeps the result in 0 to 30 for backward moves. Example: current 2, clockwise
        /// 5 gives (2 + 31 - 5) % 31 = 28; counterclockwise 5 from 28 gives 64 % 31 = 2.
        /// </summary>
        private void OnSampleChangerRelativeMoveRequested(ISampleChangerDevice sampleChangerDevice, int numberOfPositions)
        {
            SampleChangerMoveRequested.Raise(this, new SampleChangerMoveRequestedEventArgs(
                (sampleChangerDevice.GetCurrentPosition().Position + MaxSampleChangerPositions + numberOfPositions) % MaxSampleChangerPositions));
        }

        /// <summary>
        /// Announces an absolute target position before the device starts moving.
        /// </summary>
        private void OnSampleChangerMoveRequested(int position)
        {
            SampleChangerMoveRequested.Raise(this, new SampleChangerMoveRequestedEventArgs(position));
        }

        /// <summary>
        /// The position is forwarded unchecked. Range checking happens only in the callers that
        /// validate, such as MoveVialToPosition.
        /// </summary>
        public void MoveToVialPosition(Guid reservationId, int position,
                                       AsyncCallback<SampleChangerMoveResult> onMoveToVialFinished)
        {
            if (!IsSampleChangerConnected())
            {
                NotifyNotConnected(onMoveToVialFinished);
                return;
            }

            if (IsStatusInitializationError)
            {
                NotifyInitializationFailed(onMoveToVialFinished);
                return;
            }

            Log.DebugFormat("MoveToVialPosition: {0}", position);
            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            OnSampleChangerMoveRequested(position);
            sampleChangerDevice.MoveToVialPosition(position, onMoveToVialFinished);
        }

        /// <summary>
        /// Turns the tray so that the vial sitting at vialPosition ends up at targetPosition, by
        /// moving to the tray position given by their difference modulo 31.
        /// </summary>
        public void MoveVialToPosition(Guid reservationId, int vialPosition, int targetPosition,
                                       AsyncCallback<SampleChangerMoveResult> onMoveToPositionFinished)
        {
            EnsureValidPosition(vialPosition, "vialPosition");
            EnsureValidPosition(targetPosition, "targetPosition");

            // Example: vial 5, target 2 gives (5 + 31 - 2) % 31 = 3; vial 2, target 5 gives 28 %
            // 31 = 28.
            var position = (vialPosition + MaxSampleChangerPositions - targetPosition) % MaxSampleChangerPositions;
            MoveToVialPosition(reservationId, position, onMoveToPositionFinished);
        }

        /// <summary>
        /// Moves to an absolute position and then weighs it. This inline handler matches
        /// HandleMoveFinishedDetectVial: only SpectraException failures are passed on.
        /// </summary>
        public void MoveToVialPositionWithVialDetection(Guid reservationId, int position,
                                                        AsyncCallback<VialDetectionResult> onMoveToVialFinished)
        {
            if (!IsSampleChangerConnected())
            {
                NotifyNotConnected(onMoveToVialFinished);
                return;
            }

            if (IsStatusInitializationError)
            {
                NotifyInitializationFailed(onMoveToVialFinished);
                return;
            }

            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            OnSampleChangerMoveRequested(position);
            sampleChangerDevice.MoveToVialPosition(position, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                                                  {
                                                      SampleChangerMoveResult moveCompletedResult = completedResult.Result;
                                                      HandleSampleChangerMoveCompletedResult(moveCompletedResult, onMoveToVialFinished);
                                                  }, notCompletedResult =>
                                                         {
                                                             try
                                                             {
                                                                 notCompletedResult.RethrowException();
                                                             }
                                                             catch (SpectraException)
                                                             {
                                                                 notCompletedResult.NotifyInheritNotCompleted(
                                                                     onMoveToVialFinished, exception => exception);
                                                             }
                                                         });
            });
        }

        /// <summary>
        /// Always reports a completed result carrying the given detection outcome.
        /// </summary>
        private static void CallMoveToVialFinishedCallback(AsyncCallback<VialDetectionResult> onMoveFinished, VialDetectionResult onMoveToVialFinished)
        {
            AsyncResult<VialDetectionResult>.NotifyCompleted(onMoveFinished, onMoveToVialFinished);
        }

        /// <summary>
        /// Steps through positions one at a time until a vial is weighed, the last position is
        /// passed, a cancel arrives or a move fails. Argument faults are thrown, and the other
        /// outcomes arrive through the callback.
        /// </summary>
        public void FindNextVial(Guid reservationId, int? startPosition, int? exitPosition, AsyncCallback<VialDetectionResult> onMoveToVialFinished)
        {
            if (!IsSampleChangerConnected())
            {
                NotifyNotConnected(onMoveToVialFinished);
                return;
            }

            if (IsStatusInitializationError)
            {
                NotifyInitializationFailed(onMoveToVialFinished);
                return;
            }
            
            if (startPosition.HasValue)
            {
                EnsureValidPosition(startPosition.Value, "startPosition");
            }

            if (exitPosition.HasValue)
            {
                EnsureValidPosition(exitPosition.Value, "exitPosition");
            }

            // Marks the search as running before the first move, so a cancel arriving now is only
            // recorded and takes effect at the next check.
            lock (_lock)
            {
                _findNextVialState = FindNextVialState.ExecutingButDeviceIsNotRunning;
            }

            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            var currentPositionAndStatus = sampleChangerDevice.GetCurrentPosition();
            // Without an exit position the search ends at position 30.
            var lastPosition = exitPosition.HasValue
                                   ? exitPosition.Value
                                   : GetNumberOfSampleChangerPositions();

            int position;
            bool detectVial;
            if (startPosition.HasValue)
            {
                // If the tray already stands at the start position and a vial was found there, the
                // search continues just after it.
                if (currentPositionAndStatus.Status == SampleChangerVialPositionStatus.VialFound
                    && currentPositionAndStatus.Position == startPosition)
                {
                    position = startPosition.Value + 1;
                    detectVial = true;
                }
                else
                {
                    // Otherwise it first moves to the start position without weighing. The
                    // completion handler then goes on to start + 1 with detection on, so the start
                    // position itself is never weighed.
                    position = startPosition.Value;
                    detectVial = false;
                }
            }   
            else
            {
                // Example: current position 30 gives 31, which exceeds the default last position
                // 30, so the search ends at once with NoVialDetected.
                position = currentPositionAndStatus.Position + 1;
                detectVial = true;
            }
            FindNextVialRecursive(sampleChangerDevice, position, lastPosition, detectVial, onMoveToVialFinished);
        }

        /// <summary>
        /// Runs one step of the search. Each next step is started from the completion callback of
        /// the previous move, and every ending goes through CallFindNextVialFinishedCallback,
        /// except a weighing failure or move fault, which reset the state and fault the callback.
        /// </summary>
        private void FindNextVialRecursive(ISampleChangerDevice sampleChangerDevice, int position, int lastPosition,bool detectVial,AsyncCallback<VialDetectionResult> onMoveToVialFinished)
        {
            // Passing the last position without a hit ends the search as NoVialDetected.
            if (position > lastPosition)
            {
                CallFindNextVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.NoVialDetected);
                return;
            }

            // This is where a cancel recorded between moves is honoured, before any new move
            // starts.
            bool isCanceled;
            lock (_lock)
            {
                isCanceled = _findNextVialState == FindNextVialState.Canceled;
            }
            if (isCanceled)
            {
                CallFindNextVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.Canceled);
                return;
            }
            
            OnSampleChangerMoveRequested(position);
            // Setting DeviceIsRunning and starting the move under one lock means a concurrent
            // cancel sees either the between-moves state and records it, or the running state
            // after the move began and forwards it to the device. Monitor locks are re-entrant, so
            // a callback run on this thread can take the lock again.
            lock (_lock)
            {
                _findNextVialState = FindNextVialState.DeviceIsRunning;
                sampleChangerDevice.MoveToVialPosition(position, result =>
                {
                    result.HandleWithNotCompleted(completedResult =>
                    {
                        lock (_lock)
                        {
                            // The device is idle again, so from here cancels are recorded in the
                            // state rather than sent to the device.
                            _findNextVialState = FindNextVialState.ExecutingButDeviceIsNotRunning;
                        }
                        SampleChangerMoveResult moveCompletedResult = completedResult.Result;
                        switch (moveCompletedResult)
                        {
                            case SampleChangerMoveResult.Completed:
                                // The move to an unweighed start position always continues at the
                                // next position with weighing on.
                                if (!detectVial)
                                {
                                    var nextPosition = position + 1;
                                    FindNextVialRecursive(sampleChangerDevice, nextPosition, lastPosition, true, onMoveToVialFinished);
                                    return;
                                }

                                var detectVialStatus = DetectVial();
                                // Weighing can take time, so a cancel that came in meanwhile is
                                // checked before acting on the result.
                                lock (_lock)
                                {
                                    isCanceled = _findNextVialState == FindNextVialState.Canceled;
                                }
                                if (isCanceled)
                                {
                                    CallFindNextVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.Canceled);
                                    return;
                                }
                                switch (detectVialStatus)
                                {
                                    case DetectVialStatus.Detected:
                                        CallFindNextVialFinishedCallback(onMoveToVialFinished,
                                                                         VialDetectionResult.VialDetected);
                                        return;
                                    case DetectVialStatus.NotDetected:
                                        var nextPosition = position + 1;
                                        FindNextVialRecursive(sampleChangerDevice, nextPosition, lastPosition, true,
                                                              onMoveToVialFinished);
                                        break;
                                    // A missing or unstable reading stops the search with a fault
                                    // instead of skipping the position.
                                    case DetectVialStatus.Unknown:
                                        var exception =
                                            new SpectraOperationRefusedException(
                                                "could not determine actual weight");
                                        lock (_lock)
                                        {
                                            _findNextVialState = FindNextVialState.Inactive;
                                        }
                                        AsyncResult<VialDetectionResult>.NotifyFaulted(onMoveToVialFinished, exception);
                                        break;
                                    default:
                                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                                                       "detectVialStatus: {0}",
                                                                                       detectVialStatus));
                                }
                                return;
                            // A cancel that reached the running device ends its move as Canceled.
                            case SampleChangerMoveResult.Canceled:
                                CallFindNextVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.Canceled);
                                return;
                            case SampleChangerMoveResult.TooStrongResistance:
                                CallFindNextVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.TooStrongResistance);
                                return;
                            default:
                                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                                               "sampleChangerMoveResult: {0}",
                                                                               moveCompletedResult));
                        }

                    }, notCompletedResult =>
                    {
                        // Any failure of the move ends the search. The state is reset before the
                        // fault is forwarded.
                        lock (_lock)
                        {
                            _findNextVialState = FindNextVialState.Inactive;
                        }
                        try
                        {
                            notCompletedResult.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            notCompletedResult.NotifyInheritNotCompleted(
                                onMoveToVialFinished, exception => exception);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Resets the search state before invoking the callback, so that a new search or cancel
        /// started from inside the callback sees Inactive.
        /// </summary>
        private void CallFindNextVialFinishedCallback(AsyncCallback<VialDetectionResult> onMoveFinished,
            VialDetectionResult onMoveToVialFinished)
        {
            lock (_lock)
            {
                _findNextVialState = FindNextVialState.Inactive;
            }
            CallMoveToVialFinishedCallback(onMoveFinished, onMoveToVialFinished);
        }

        /// <summary>
        /// Outcome of one weighing: gain at or above the limit, gain below it, or no usable
        /// reading.
        /// </summary>
        private enum DetectVialStatus
        {
            Detected,
            NotDetected,
            Unknown
        }

        /// <summary>
        /// Reports Detected only when a starting weight exists and the current reading is
        /// available, stable and parses. Any other case is logged and returns Unknown.
        /// </summary>
        private DetectVialStatus DetectVial()
        {
            if (_initialDeadLoadInGram.HasValue)
            {
                var deadLoad = _loadcell.CurrentDeadLoad;
                // Detection requires a stable reading, while SetInitialDeadLoad also accepts an
                // updating one.
                if (deadLoad != null && deadLoad.Status == WeightStatus.Available && deadLoad.Stable)
                {
                    var grossWeightInGram = NumberHelper.ParseDecimal(deadLoad.Value);
                    if (grossWeightInGram != null)
                    {
                        var deltaWeight = grossWeightInGram.Value - _initialDeadLoadInGram.Value;
                        // Example with a starting weight of 250.0 g: 251.2 gives 1.2, which is
                        // Detected; 250.9 gives 0.9, which is NotDetected. A negative delta is
                        // also NotDetected.
                        var vialIsDetected = deltaWeight >= MinVialWeightInGram;
                        Log.DebugFormat("DetectVial with current deadload {0} and intial deadload {1}. Limit {2}", grossWeightInGram.Value, _initialDeadLoadInGram.Value, MinVialWeightInGram);
                        if (!vialIsDetected)
                        {
                            return DetectVialStatus.NotDetected;
                        }

                        return DetectVialStatus.Detected;
                    }
                    return DetectVialStatus.Unknown;
                }
                Log.ErrorFormat("DetectVial. Current deadload not available. Intial deadload {0}", _initialDeadLoadInGram.Value);
            }
            else
            {
                Log.Error("DetectVial. Intial deadload not available");
            }

            return DetectVialStatus.Unknown;
        }

        /// <summary>
        /// Turns a completed move into a detection result. Only a Completed move is weighed;
        /// Canceled and TooStrongResistance pass through unchanged.
        /// </summary>
        private void HandleSampleChangerMoveCompletedResult(SampleChangerMoveResult moveCompletedResult, AsyncCallback<VialDetectionResult> onMoveToVialFinished)
        {
            switch (moveCompletedResult)
            {
                case SampleChangerMoveResult.Completed:
                    var detectVialStatus = DetectVial();
                    switch (detectVialStatus)
                    {
                        case DetectVialStatus.Detected:
                            CallMoveToVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.VialDetected);
                            break;
                        case DetectVialStatus.NotDetected:
                            CallMoveToVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.NoVialDetected);
                            break;
                        case DetectVialStatus.Unknown:
                            var exception =
                                new SpectraOperationRefusedException("could not determine actual weight");
                            AsyncResult<VialDetectionResult>.NotifyFaulted(onMoveToVialFinished, exception);
                            break;
                        default:
                            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                                           "detectVialStatus: {0}",
                                                                           detectVialStatus));
                    }
                    break;
                case SampleChangerMoveResult.Canceled:
                    CallMoveToVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.Canceled);
                    break;
                case SampleChangerMoveResult.TooStrongResistance:
                    CallMoveToVialFinishedCallback(onMoveToVialFinished, VialDetectionResult.TooStrongResistance);
                    break;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                                   "sampleChangerMoveResult: {0}",
                                                                   moveCompletedResult));
            }
        }

        /// <summary>
        /// Unlike the move methods, failures here throw synchronously. An active FindNextVial
        /// between moves is stopped by recording the cancel, and otherwise the device is told to
        /// stop where it is.
        /// </summary>
        public void CancelAndStay(Guid reservationId)
        {
            AssertResourceAccess();
            if (IsStatusInitializationError)
            {
                throw new SpectraOperationFailedException("Sample changer initialization failed!");
            }
            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            CancelOnDeviceIfNecessary(sampleChangerDevice.CancelAndStay);
        }

        public void CancelAndPosition(Guid reservationId)
        {
            AssertResourceAccess();
            if (IsStatusInitializationError)
            {
                throw new SpectraOperationFailedException("Sample changer initialization failed!");
            }

            var sampleChangerDevice = _reservationManager.GetReservationSubject(reservationId);
            CancelOnDeviceIfNecessary(sampleChangerDevice.CancelAndPosition);
        }

        /// <summary>
        /// Runs the device cancel action unless a FindNextVial is between moves. In that case the
        /// flag alone stops it, because the device has nothing to cancel.
        /// </summary>
        private void CancelOnDeviceIfNecessary(Action action)
        {
            lock (_lock)
            {
                if (_findNextVialState == FindNextVialState.ExecutingButDeviceIsNotRunning)
                {
                    _findNextVialState = FindNextVialState.Canceled;
                    return;
                }
            }
            // Reached when no search is active, when a search's device move is running, or when a
            // cancel was already recorded.
            action();
        }


        /// <summary>
        /// Needs no reservation, but the device must be available and connected, and the status
        /// must not be InitializationError.
        /// </summary>
        public SampleChangerPositionAndStatus GetCurrentPosition()
        {
            AssertResourceAccess();
            if (IsStatusInitializationError)
            {
                throw new SpectraOperationFailedException("Sample changer initialization failed!");
            }

            ISampleChangerDevice sampleChangerDevice;

            lock (_lock)
            {
                sampleChangerDevice = _sampleChangerDevice;
            }

            return sampleChangerDevice.GetCurrentPosition();
        }

        /// <summary>
        /// Ignores a repeated status so subscribers only see changes. The ready flag is derived
        /// from the same assignment, and the event is raised outside the lock.
        /// </summary>
        private void SetStatusAndNotify(SampleChangerStatus sampleChangerStatus)
        {
            lock (_lock)
            {
                if (_sampleChangerStatus == sampleChangerStatus)
                {
                    return;
                }
                _sampleChangerStatus = sampleChangerStatus;
                _isReady = sampleChangerStatus == SampleChangerStatus.Ready;
            }
            SampleChangerStatusUpdated.Raise(this, new SampleChangerStatusEventArgs(sampleChangerStatus));
        }

        /// <summary>
        /// Throws when the device is absent or disconnected, even though the status itself is held
        /// locally.
        /// </summary>
        public SampleChangerStatus GetStatus()
        {
            AssertResourceAccess();
            SampleChangerStatus sampleChangerStatus;
            lock (_lock)
            {
                sampleChangerStatus = _sampleChangerStatus;
            }
            return sampleChangerStatus;
        }

        /// <summary>
        /// Returns 30, the highest valid position index, not the slot count of 31.
        /// </summary>
        public int GetNumberOfSampleChangerPositions()
        {
            return SampleChangerPositions;
        }

        private bool IsStatusInitializationError
        {
            get
            {
                SampleChangerStatus sampleChangerStatus;
                lock (_lock)
                {
                    sampleChangerStatus = _sampleChangerStatus;
                }

                return sampleChangerStatus == SampleChangerStatus.InitializationError;
            }
        }

        /// <summary>
        /// Absence throws InvalidOperationException, and a known but disconnected device throws
        /// SpectraOperationFailedException.
        /// </summary>
        private void AssertResourceAccess()
        {
            AssertSampleChangerAvailable();
            if (!IsSampleChangerConnected())
            {
                throw new SpectraOperationFailedException("Sample changer is not connected!");
            }
        }

        private void AssertSampleChangerAvailable()
        {
            if (!IsSampleChangerAvailable)
            {
                throw new InvalidOperationException("Sample changer is not available!");
            }
        }

        /// <summary>
        /// Throws instead of returning false when no device is registered, so the callback-based
        /// methods throw in that case too.
        /// </summary>
        private bool IsSampleChangerConnected()
        {
            AssertSampleChangerAvailable();

            lock (_lock)
            {
                var isSampleChangerConnected = ((IUsbRpcPeripheral)_sampleChangerDevice).ConnectionState == UsbRpcPeripheralConnectionState.Connected;
                return isSampleChangerConnected;
            }
        }

        /// <summary>
        /// Reports the disconnected state through the callback as a fault rather than throwing.
        /// </summary>
        private static void NotifyNotConnected<T>(AsyncCallback<T> onExecuted)
        {
            var exception = new SpectraOperationFailedException("Sample changer is not connected!");
            AsyncResult<T>.NotifyFaulted(onExecuted, exception);
        }

        private static void NotifyInitializationFailed<T>(AsyncCallback<T> onExecuted)
        {
            var exception = new SpectraOperationFailedException("Sample changer initialization failed!");
            AsyncResult<T>.NotifyFaulted(onExecuted, exception);
        }

        /// <summary>
        /// Standard dispose pattern: the managed release runs only on explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        /// <summary>
        /// Also used by Deactivate. Swapping the field to null under the lock makes the service
        /// report unavailable before the handlers are detached and the device is unregistered.
        /// </summary>
        private void ReleaseResources()
        {
            ISampleChangerDevice sampleChangerDevice;
            lock (_lock)
            {
                sampleChangerDevice = _sampleChangerDevice;
                _sampleChangerDevice = null;
            }
            // note the device is not ours, so don't dispose it
            sampleChangerDevice.WhenNotNull(device =>
                                         {
                                             ((IUsbRpcPeripheral)device).ConnectionStateChanged -= OnSampleChangerUsbRpcPeripheralConnectionStateChanged;
                                             device.SampleChangerMoveFinished -= OnSampleChangerDeviceSampleChangerMoveFinished;
                                             _reservationManager.UnregisterSubject(device);
                                         });
        }

        /// <summary>
        /// Accepts 0 to 30. For example, 31 is rejected, and the message shows 30 as the upper
        /// bound.
        /// </summary>
        private static void EnsureValidPosition(int position, string paramName)
        {
            if (position < 0 || position >= MaxSampleChangerPositions)
            {
                var message = "Position is out of range 0-{0}.".FormatInvariant(SampleChangerPositions);
                throw new ArgumentOutOfRangeException(paramName, message);
            }
        }
        /// <summary>
        /// Inactive: no search. ExecutingButDeviceIsNotRunning: search between moves, so a cancel
        /// is only recorded. DeviceIsRunning: a move is under way, so a cancel goes to the device.
        /// Canceled: a recorded cancel that the search will honour at its next check.
        /// </summary>
        private enum FindNextVialState
        {
            Inactive,
            ExecutingButDeviceIsNotRunning,
            DeviceIsRunning,
            Canceled,
        }

    }
}
