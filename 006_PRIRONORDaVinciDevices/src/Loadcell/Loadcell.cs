namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Common;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// The weighing cell, reached over its Loadcell RPC interface. Weights, states and results arrive on
    /// the loadcell callback interface; a zero/tare request completes with the adjustment state of the
    /// status update that ends it, an adjustment or result request with the matching callback.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class Loadcell : RpcDeviceServiceBase, ILoadcell, ILoadcellCallbackServer
    {
        private const int SlowSensorValuesPeriod = 10000;
        private const int FastSensorValuesPeriod = 1000;

        private readonly object _lock = new object();
        private readonly ILoadcellSettings _settings;
        private readonly IRpcDispatcher _dispatcher;
        private readonly ThreadSafeReference<ILoadcellProxy> _proxy = new ThreadSafeReference<ILoadcellProxy>();
        private readonly List<IWeightObserver> _weightObservers = new List<IWeightObserver>();
        private readonly HashSet<Guid> _weighingDisplaySuspensions = new HashSet<Guid>();

        private ILoadcellCallbackStub _stub;
        private Timer _sensorValuesTimer;

        private OperatingState _operatingState;
        private AdjustmentState _adjustmentState;
        private AdjustmentStateMachineState _adjustmentStateMachineState;
        private BalanceWeightState _balanceWeightState;
        private FullWeightSample _displayWeight;
        private NetWeightSample _hostWeight;
        private WeightUnit _displayUnit;
        private WeightUnit _infoUnit;
        private WeightUnit _hostUnit;
        private CustomUnitDefinition _displayCustomUnit;
        private CustomUnitDefinition _hostCustomUnit;
        private byte _mainWeightUpdateRate;
        private byte _hostWeightUpdateRate;
        private byte _weighingDisplayWeightUpdateRate;
        private WeightChannel _weighingDisplayWeightChannel = WeightChannel.WeighingDisplay;
        private SensorValuesUpdateMode _sensorValuesUpdateMode;

        private OperatingState? _pendingBusyState;
        private bool _busyStateSeen;
        private Action<AdjustmentState> _zeroTareCallback;
        private Initiator _zeroTareInitiator;
        private Action<AdjustmentResult> _adjustmentCallback;
        private Action<MainResult> _mainResultCallback;
        private Action<MainResult> _meanValueResultCallback;
        private Action<HostResult> _hostResultCallback;

        public Loadcell(ILoadcellSettings loadcellSettings, IRpcDispatcher dispatcher, IWeightUnitConverter weightUnitConverter)
        {
            _settings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
            weightUnitConverter.ThrowIfNull("weightUnitConverter");
        }

        #region Events

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate;
        public event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate;
        public event EventHandler<IntervalWeighingUpdateEventArgs> IntervalWeighingUpdate;
        public event EventHandler<SensorValuesUpdateEventArgs> SensorValuesUpdate;
        public event EventHandler<AdjustmentPendingEventArgs> AdjustmentPending;
        public event EventHandler<AdjustmentStateMachineStateUpdateEventArgs> AdjustmentStateMachineStateUpdate;
        public event EventHandler<BalanceWeightStateUpdateEventArgs> BalanceWeightStateUpdate;
        public event EventHandler ServiceModeRequested;
        public event EventHandler<AlibiRecordWriteErrorEventArgs> AlibiRecordWriteErrorEvent;

        #endregion

        #region States

        public OperatingState OperatingState
        {
            get { return _operatingState; }
        }

        public AdjustmentState AdjustmentState
        {
            get { return _adjustmentState; }
        }

        public AdjustmentStateMachineState AdjustmentStateMachineState
        {
            get { return _adjustmentStateMachineState; }
        }

        public BalanceWeightState BalanceWeightState
        {
            get { return _balanceWeightState; }
        }

        #endregion

        #region Common

        public byte MainWeightUpdateRate
        {
            get { return _mainWeightUpdateRate; }
            set
            {
                _mainWeightUpdateRate = value;
                IfStarted(() => StartOrStop(value, proxy => proxy.StartMainWeightStream(value), proxy => proxy.StopMainWeightStream(), "MainWeightStream"));
            }
        }

        public byte HostWeightUpdateRate
        {
            get { return _hostWeightUpdateRate; }
            set
            {
                _hostWeightUpdateRate = value;
                IfStarted(() => StartOrStop(value, proxy => proxy.StartHostWeightStream(value), proxy => proxy.StopHostWeightStream(), "HostWeightStream"));
            }
        }

        public byte WeighingDisplayWeightUpdateRate
        {
            get { return _weighingDisplayWeightUpdateRate; }
            set { _weighingDisplayWeightUpdateRate = value; }
        }

        public WeightChannel WeighingDisplayWeightChannel
        {
            get { return _weighingDisplayWeightChannel; }
            set { _weighingDisplayWeightChannel = value; }
        }

        /// <summary>
        /// The cell has no sensor value stream: Slow and Fast read the sensor values periodically
        /// (every 10 s / 1 s) and report them with SensorValuesUpdate.
        /// </summary>
        public SensorValuesUpdateMode SensorValuesUpdateMode
        {
            get { return _sensorValuesUpdateMode; }
            set
            {
                _sensorValuesUpdateMode = value;
                lock (_lock)
                {
                    if (_sensorValuesTimer == null)
                    {
                        _sensorValuesTimer = new Timer(state => ReportSensorValues());
                    }

                    var period = value == SensorValuesUpdateMode.Fast ? FastSensorValuesPeriod
                        : value == SensorValuesUpdateMode.Slow ? SlowSensorValuesPeriod
                        : Timeout.Infinite;
                    _sensorValuesTimer.Change(period == Timeout.Infinite ? Timeout.Infinite : 0, period);
                }
            }
        }

        public SensorValues GetSensorValues()
        {
            return Execute(_proxy, proxy => proxy.GetSensorValues(), "GetSensorValues");
        }

        #endregion

        #region Tare

        public void ClearTare()
        {
            Execute(_proxy, proxy => proxy.ClearTare(), "ClearTare");
        }

        public void SetTare(WeightValue tareValue)
        {
            Execute(_proxy, proxy => proxy.SetTare(tareValue), "SetTare");
        }

        public TareWeightResult GetTare()
        {
            return Execute(_proxy, proxy => proxy.GetTare(), "GetTare");
        }

        public FullWeightSample DisplayWeight
        {
            get { return _displayWeight; }
        }

        public WeightUnit DisplayUnit
        {
            get { return _displayUnit; }
            set
            {
                Execute(_proxy, proxy => proxy.SetUnit(WeightChannel.Display, value), "SetUnit");
                _displayUnit = value;
                _displayCustomUnit = GetCustomUnit(value);
                FirePropertyChanged("DisplayUnit");
            }
        }

        public WeightUnit InfoUnit
        {
            get { return _infoUnit; }
            set
            {
                Execute(_proxy, proxy => proxy.SetUnit(WeightChannel.Info, value), "SetUnit");
                _infoUnit = value;
                FirePropertyChanged("InfoUnit");
            }
        }

        #endregion

        #region Host

        public NetWeightSample HostWeight
        {
            get { return _hostWeight; }
        }

        public WeightUnit HostUnit
        {
            get { return _hostUnit; }
            set
            {
                Execute(_proxy, proxy => proxy.SetUnit(WeightChannel.Host, value), "SetUnit");
                _hostUnit = value;
                _hostCustomUnit = GetCustomUnit(value);
                FirePropertyChanged("HostUnit");
            }
        }

        #endregion

        #region Zero / Tare

        public void StartTare(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            StartZeroOrTare(OperatingState.Taring, resultCallback, initiator, proxy => proxy.StartTare(), "StartTare");
        }

        public bool TareImmediately()
        {
            return Execute(_proxy, proxy => proxy.TareImmediately(), "TareImmediately");
        }

        public void StartZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            StartZeroOrTare(OperatingState.Zeroing, resultCallback, initiator, proxy => proxy.StartZero(), "StartZero");
        }

        public bool ZeroImmediately()
        {
            return Execute(_proxy, proxy => proxy.ZeroImmediately(), "ZeroImmediately");
        }

        public void StartInitialZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            StartZeroOrTare(OperatingState.Initzero, resultCallback, initiator, proxy => proxy.StartInitZero(), "StartInitZero");
        }

        public Initiator ZeroTareInitiator
        {
            get { return _zeroTareInitiator; }
        }

        public Readability Readability
        {
            get { return Execute(_proxy, proxy => proxy.GetReadability(), "GetReadability"); }
            set
            {
                Execute(_proxy, proxy => proxy.SetReadability(value), "SetReadability");
                FirePropertyChanged("Readability");
            }
        }

        #endregion

        #region Adjustment

        public void StartInternalAdjustment(decimal asFoundLimit, decimal asLeftLimit, Action<AdjustmentResult> resultCallback)
        {
            StartAdjustment(resultCallback, proxy => proxy.StartInternalAdjustment((float)asFoundLimit, (float)asLeftLimit), "StartInternalAdjustment");
        }

        public void StartExternalAdjustment(decimal deviationLimit, Action<AdjustmentResult> resultCallback)
        {
            StartAdjustment(resultCallback, proxy => proxy.StartExternalAdjustment(), "StartExternalAdjustment");
        }

        public WeightValue StartServiceAdjustment(AdjustmentMethod method, WeightValue nominalLoad, Action<AdjustmentResult> resultCallback)
        {
            nominalLoad.ThrowIfNull("nominalLoad");
            float usedLoad = 0;
            StartAdjustment(resultCallback, proxy => usedLoad = proxy.StartServiceAdjustment(method, (float)nominalLoad.Weight), "StartServiceAdjustment");
            return new WeightValue { Weight = usedLoad, Unit = nominalLoad.Unit };
        }

        public void PostponeInternalAdjustment()
        {
            Execute(_proxy, proxy => proxy.PostponeInternalAdjustment(), "PostponeInternalAdjustment");
        }

        public void ReadyForFact()
        {
            Execute(_proxy, proxy => proxy.ReadyForFact(), "ReadyForFact");
        }

        public void SetExternalAdjustmentWeight(WeightValue weight)
        {
            Execute(_proxy, proxy => proxy.SetExternalAdjustmentWeight(weight), "SetExternalAdjustmentWeight");
        }

        public void SetUserAdjustment()
        {
            Execute(_proxy, proxy => proxy.SetUserAdjustment(), "SetUserAdjustment");
        }

        public void SetServiceAdjustment()
        {
            Execute(_proxy, proxy => proxy.SetServiceAdjustment(), "SetServiceAdjustment");
        }

        #endregion

        public SensorTimestamp Uptime
        {
            get { return Execute(_proxy, proxy => proxy.GetUpTime(), "GetUpTime"); }
        }

        public void Clear()
        {
            Execute(_proxy, proxy => proxy.Clear(), "Clear");
        }

        #region Internal weights

        public byte InternalWeightCount
        {
            get { return Execute(_proxy, proxy => proxy.GetInternalWeightPosition(), "GetInternalWeightPosition").Count; }
        }

        public InternalWeightPosition InternalWeightPosition
        {
            get { return Execute(_proxy, proxy => proxy.GetInternalWeightPosition(), "GetInternalWeightPosition").Position; }
            set { Execute(_proxy, proxy => proxy.SetInternalWeightPosition(value), "SetInternalWeightPosition"); }
        }

        #endregion

        public decimal GetUnitRangeResolution(WeightUnit unit, int rangeIndex)
        {
            var resolutions = Execute(_proxy, proxy => proxy.GetUnitRangeResolution((byte)rangeIndex, new[] { (ushort)unit }), "GetUnitRangeResolution");
            return (decimal)resolutions[0];
        }

        #region Results

        public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, bool dosingStability, Action<MainResult> resultCallback)
        {
            _mainResultCallback = resultCallback.ThrowIfNull("resultCallback");
            try
            {
                Execute(_proxy, proxy => proxy.CreateMainResult(timeout, captureDelay, suppressAlibiId, dosingStability), "CreateMainResult");
            }
            catch
            {
                _mainResultCallback = null;
                throw;
            }
        }

        public ResultCreationState MainResultCreationState
        {
            get { return _mainResultCallback == null ? ResultCreationState.Inactive : ResultCreationState.Active; }
        }

        public void CancelMainResult()
        {
            Execute(_proxy, proxy => proxy.CancelMainResult(), "CancelMainResult");
        }

        public bool IsCreateMeanValueResultAvailable
        {
            get { return Execute(_proxy, proxy => proxy.IsCreateMeanValueResultAvailable(), "IsCreateMeanValueResultAvailable"); }
        }

        public void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResult> resultCallback)
        {
            _meanValueResultCallback = resultCallback.ThrowIfNull("resultCallback");
            try
            {
                Execute(_proxy, proxy => proxy.CreateMeanValueResult(captureDelay, captureDuration), "CreateMeanValueResult");
            }
            catch
            {
                _meanValueResultCallback = null;
                throw;
            }
        }

        public ResultCreationState MeanValueResultCreationState
        {
            get { return _meanValueResultCallback == null ? ResultCreationState.Inactive : ResultCreationState.Active; }
        }

        public void CancelMeanValueResult()
        {
            Execute(_proxy, proxy => proxy.CancelMeanValueResult(), "CancelMeanValueResult");
        }

        /// <summary>
        /// A negative capture delay waits for a stable weight; zero or more takes the weight as it is.
        /// </summary>
        public void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResult> resultCallback)
        {
            _hostResultCallback = resultCallback.ThrowIfNull("resultCallback");
            try
            {
                Execute(_proxy, proxy => proxy.CreateHostResult(timeout, captureDelay < 0, suppressAlibiId), "CreateHostResult");
            }
            catch
            {
                _hostResultCallback = null;
                throw;
            }
        }

        public ResultCreationState HostResultCreationState
        {
            get { return _hostResultCallback == null ? ResultCreationState.Inactive : ResultCreationState.Active; }
        }

        public void CancelHostResult()
        {
            Execute(_proxy, proxy => proxy.CancelHostResult(), "CancelHostResult");
        }

        #endregion

        #region Interval weighing

        public void StartIntervalWeighingStream(ushort sampleRatio)
        {
            Execute(_proxy, proxy => proxy.StartIntervalWeighingStream(sampleRatio), "StartIntervalWeighingStream");
        }

        public void StopIntervalWeighingStream()
        {
            Execute(_proxy, proxy => proxy.StopIntervalWeighingStream(), "StopIntervalWeighingStream");
        }

        #endregion

        #region Weight observer

        public void RegisterWeightObserver(IWeightObserver observer)
        {
            lock (_weightObservers)
            {
                if (!_weightObservers.Contains(observer.ThrowIfNull("observer")))
                {
                    _weightObservers.Add(observer);
                }
            }
        }

        public void ReleaseWeightObserver(IWeightObserver observer)
        {
            lock (_weightObservers)
            {
                _weightObservers.Remove(observer);
            }
        }

        #endregion

        public SignalProcessingSample CurrentDeadLoad
        {
            get { return Execute(_proxy, proxy => proxy.GetCurrentDeadLoad(), "GetCurrentDeadLoad"); }
        }

        #region Weighing display

        /// <summary>
        /// Stops the weight stream to the weighing display until every suspension is resumed.
        /// </summary>
        public Guid SuspendWeighingDisplay()
        {
            var id = Guid.NewGuid();
            bool first;
            lock (_lock)
            {
                first = _weighingDisplaySuspensions.Count == 0;
                _weighingDisplaySuspensions.Add(id);
            }

            if (first)
            {
                Execute(_proxy, proxy => proxy.StopWeighingDisplayWeightStream(), "StopWeighingDisplayWeightStream");
            }

            return id;
        }

        public void ResumeWeighingDisplay(Guid resumeId)
        {
            bool last;
            lock (_lock)
            {
                last = _weighingDisplaySuspensions.Remove(resumeId) && _weighingDisplaySuspensions.Count == 0;
            }

            if (last)
            {
                InitializeWeighingDisplayWeightStream();
            }
        }

        public void InitializeWeighingDisplayWeightStream()
        {
            Execute(_proxy, proxy => proxy.StartWeighingDisplayWeightStream(_weighingDisplayWeightUpdateRate, _weighingDisplayWeightChannel), "StartWeighingDisplayWeightStream");
        }

        #endregion

        #region ILoadcellCallbackServer

        public void OnHostWeightUpdate(NetWeightSample hostWeight)
        {
            _hostWeight = hostWeight;
            var handler = HostWeightUpdate;
            if (handler != null)
            {
                handler(this, new HostWeightUpdateEventArgs(StreamState.Running, hostWeight, _hostCustomUnit));
            }
        }

        public void OnMainWeightUpdate(FullWeightSample displayWeight, NetWeightSample infoWeight, CurrentWeightSampleWithoutUnit weightInGram)
        {
            _displayWeight = displayWeight;
            var customUnit = _displayCustomUnit;
            var handler = MainWeightUpdate;
            if (handler != null)
            {
                var gramSample = weightInGram == null || displayWeight == null || displayWeight.NetValue == null
                    ? null
                    : new GramWeightSample(weightInGram.GrossWeight, weightInGram.NetWeight, WeightUnit.Gram, displayWeight.NetValue.Status);
                handler(this, new MainWeightUpdateEventArgs(StreamState.Running, displayWeight, infoWeight, customUnit, gramSample));
            }

            IWeightObserver[] observers;
            lock (_weightObservers)
            {
                observers = _weightObservers.ToArray();
            }

            foreach (var observer in observers)
            {
                observer.AnalyzeWeightValue(displayWeight, customUnit);
            }
        }

        public void OnWeighingDisplayWeightUpdate(NetWeightSample weighingDisplayWeight, TareStatus tareStatus, string netWeightValue)
        {
            // The weighing display weight goes to the weighing display; the terminal shows the main weight.
        }

        public void OnStatusUpdate(OperatingState operatingState, AdjustmentState adjustmentState)
        {
            OperatingState previousOperatingState;
            AdjustmentState previousAdjustmentState;
            Action<AdjustmentState> finished = null;
            lock (_lock)
            {
                previousOperatingState = _operatingState;
                previousAdjustmentState = _adjustmentState;
                _operatingState = operatingState;
                _adjustmentState = adjustmentState;

                if (_pendingBusyState.HasValue)
                {
                    if (operatingState == _pendingBusyState.Value)
                    {
                        _busyStateSeen = true;
                    }
                    else if (_busyStateSeen || IsFinal(adjustmentState))
                    {
                        finished = _zeroTareCallback;
                        _zeroTareCallback = null;
                        _pendingBusyState = null;
                        _zeroTareInitiator = Initiator.None;
                    }
                }
            }

            if (previousOperatingState != operatingState || previousAdjustmentState != adjustmentState)
            {
                var handler = StateChanged;
                if (handler != null)
                {
                    handler(this, new StateChangedEventArgs(operatingState, adjustmentState, previousOperatingState, previousAdjustmentState));
                }

                FirePropertyChanged("OperatingState");
                FirePropertyChanged("AdjustmentState");
            }

            if (finished != null)
            {
                finished(adjustmentState);
            }
        }

        public void OnMainResult(MainResult newResult)
        {
            var callback = _mainResultCallback;
            _mainResultCallback = null;
            ReportAlibiWriteError(newResult);
            if (callback != null)
            {
                callback(newResult);
            }
        }

        public void OnHostResult(HostResult newResult)
        {
            var callback = _hostResultCallback;
            _hostResultCallback = null;
            if (callback != null)
            {
                callback(newResult);
            }
        }

        public void OnFactTriggered(FactTriggerType triggerType)
        {
            var handler = AdjustmentPending;
            if (handler != null)
            {
                handler(this, new AdjustmentPendingEventArgs(triggerType, _settings.InternalAdjustmentMethod));
            }
        }

        public void OnAdjustmentResult(AdjustmentResult result)
        {
            var callback = _adjustmentCallback;
            _adjustmentCallback = null;
            if (callback != null)
            {
                callback(result);
            }
        }

        public void OnRequestServiceMode()
        {
            var handler = ServiceModeRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void OnBalanceWeightStateUpdate(BalanceWeightState weightState)
        {
            _balanceWeightState = weightState;
            var handler = BalanceWeightStateUpdate;
            if (handler != null)
            {
                handler(this, new BalanceWeightStateUpdateEventArgs(weightState));
            }
        }

        public void OnAdjustmentStateMachineStateUpdate(AdjustmentStateMachineState adjustmentStateMachineState)
        {
            _adjustmentStateMachineState = adjustmentStateMachineState;
            var handler = AdjustmentStateMachineStateUpdate;
            if (handler != null)
            {
                handler(this, new AdjustmentStateMachineStateUpdateEventArgs(adjustmentStateMachineState));
            }
        }

        public void OnMeanValueResult(MainResult newResult)
        {
            var callback = _meanValueResultCallback;
            _meanValueResultCallback = null;
            ReportAlibiWriteError(newResult);
            if (callback != null)
            {
                callback(newResult);
            }
        }

        public void OnIntervalWeighingSample(IntervalWeighingSample sample)
        {
            var handler = IntervalWeighingUpdate;
            if (handler != null && sample != null)
            {
                handler(this, new IntervalWeighingUpdateEventArgs(sample.SampleIndex, sample.NetWeightSample, sample.SampleLost));
            }
        }

        #endregion

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            var device = rpcDeviceLookup.LookupSingle(LoadcellProxy.LoadcellInterfaceId, LoadcellProxy.LoadcellInterfaceVersion);
            if (device == null)
            {
                Logger.Error("No single device implementing the Loadcell interface");
                return rpcDeviceLookup.LookupSingle(LoadcellProxy.LoadcellInterfaceId) != null
                    ? RpcDeviceServiceStartResult.IncompatibleInterfaceVersion
                    : RpcDeviceServiceStartResult.MissingInterface;
            }

            var proxy = new LoadcellProxy(device.NodeId, _dispatcher);
            lock (_lock)
            {
                _proxy.Set(proxy);
                _stub = new LoadcellCallbackStub(this, _dispatcher);
            }

            try
            {
                var status = proxy.GetCurrentStatus();
                _operatingState = status.OperatingState;
                _adjustmentState = status.AdjustmentState;
                _balanceWeightState = proxy.GetCurrentBalanceWeightState();
                _adjustmentStateMachineState = proxy.GetAdjustmentStateMachineState();
                if (_mainWeightUpdateRate != 0)
                {
                    proxy.StartMainWeightStream(_mainWeightUpdateRate);
                }

                if (_hostWeightUpdateRate != 0)
                {
                    proxy.StartHostWeightStream(_hostWeightUpdateRate);
                }
            }
            catch (RpcException e)
            {
                Logger.Error("Reading the loadcell state failed", e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (TimeoutException e)
            {
                Logger.Error("Reading the loadcell state timed out", e);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            return RpcDeviceServiceStartResult.Success;
        }

        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        protected override void ReleaseResources()
        {
            lock (_lock)
            {
                if (_sensorValuesTimer != null)
                {
                    _sensorValuesTimer.Dispose();
                    _sensorValuesTimer = null;
                }

                _proxy.Release();
                var disposable = _stub as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }

                _stub = null;
            }
        }

        private static bool IsFinal(AdjustmentState state)
        {
            return state == AdjustmentState.Done || state == AdjustmentState.Canceled || state >= AdjustmentState.AbortedUndefined && state <= AdjustmentState.AbortedAsLeftFailed;
        }

        private void StartZeroOrTare(OperatingState busyState, Action<AdjustmentState> resultCallback, Initiator initiator, Action<ILoadcellProxy> start, string description)
        {
            resultCallback.ThrowIfNull("resultCallback");
            lock (_lock)
            {
                _pendingBusyState = busyState;
                _busyStateSeen = false;
                _zeroTareCallback = resultCallback;
                _zeroTareInitiator = initiator;
            }

            try
            {
                Execute(_proxy, start, description);
            }
            catch
            {
                lock (_lock)
                {
                    _pendingBusyState = null;
                    _zeroTareCallback = null;
                    _zeroTareInitiator = Initiator.None;
                }

                throw;
            }
        }

        private void StartAdjustment(Action<AdjustmentResult> resultCallback, Action<ILoadcellProxy> start, string description)
        {
            _adjustmentCallback = resultCallback.ThrowIfNull("resultCallback");
            try
            {
                Execute(_proxy, start, description);
            }
            catch
            {
                _adjustmentCallback = null;
                throw;
            }
        }

        private void StartOrStop(byte rate, Action<ILoadcellProxy> start, Action<ILoadcellProxy> stop, string description)
        {
            Execute(_proxy, rate == 0 ? stop : start, (rate == 0 ? "Stop" : "Start") + description);
        }

        private CustomUnitDefinition GetCustomUnit(WeightUnit unit)
        {
            switch (unit)
            {
                case WeightUnit.Custom1:
                    return _settings.GetCustomUnit(CustomUnit.CustomUnit1);
                case WeightUnit.Custom2:
                    return _settings.GetCustomUnit(CustomUnit.CustomUnit2);
                default:
                    return null;
            }
        }

        private void ReportAlibiWriteError(MainResult result)
        {
            if (result == null || result.Properties == null)
            {
                return;
            }

            AlibiRecordWriteError? error = result.Properties.State == ResultState.FailedAlibiFull ? AlibiRecordWriteError.AlibiMemoryFull
                : result.Properties.State == ResultState.FailedAlibi ? AlibiRecordWriteError.AlibiMemoryFailure
                : (AlibiRecordWriteError?)null;
            var handler = AlibiRecordWriteErrorEvent;
            if (error.HasValue && handler != null)
            {
                handler(this, new AlibiRecordWriteErrorEventArgs(error));
            }
        }

        private void ReportSensorValues()
        {
            SensorValues values;
            try
            {
                values = _proxy.Execute(proxy => proxy.GetSensorValues(), out var result) ? result : null;
            }
            catch (Exception e)
            {
                Logger.Warn("Reading the sensor values failed", e);
                return;
            }

            var handler = SensorValuesUpdate;
            if (values != null && handler != null)
            {
                handler(this, new SensorValuesUpdateEventArgs(StreamState.Running, values));
            }
        }
    }
}
