namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.AlibiMemory.Generated;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// The alibi memory of the weighing cell, reached over RPC. Results of the asynchronous operations
    /// arrive on the callback interface and are handed to the callers on the business worker. The memory
    /// status is refreshed from the records info at start, periodically, after every clear/format and when
    /// the loadcell reports that an alibi record could not be written.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class AlibiMemory : RpcDeviceServiceBase, IAlibiMemory, IAlibiMemoryCallbackServer
    {
        private const int StatusRefreshPeriod = 10 * 60 * 1000;
        private const uint AlmostFullRemainingRecords = 1000;

        private readonly object _lock = new object();
        private readonly IWorker _worker;
        private readonly ILoadcell _loadcell;
        private readonly IRpcDispatcher _dispatcher;
        private readonly bool _isSupported;
        private readonly ITimerFactory _timerFactory;
        private readonly ThreadSafeReference<IAlibiMemoryProxy> _proxy = new ThreadSafeReference<IAlibiMemoryProxy>();

        private IAlibiMemoryCallbackStub _stub;
        private ITimer _statusTimer;
        private AlibiMemoryStatus _status = AlibiMemoryStatus.Unknown;
        private bool? _isSupportedByHardware;
        private bool? _isEnabled;
        private ushort? _retentionPeriodInDays;
        private ushort? _maxRetentionPeriodInDays;
        private uint? _maxRecordId;
        private AlibiError _lastError;

        private readonly Queue<Action<AlibiMemoryOperationResult, AlibiMemoryInfo>> _infoCallbacks = new Queue<Action<AlibiMemoryOperationResult, AlibiMemoryInfo>>();
        private Action<AlibiMemoryOperationResult> _clearCallback;
        private Action<AlibiError> _formatCallback;
        private Action<AlibiMemoryOperationResult, AlibiRecordsResult> _fetchCallback;
        private List<AlibiRecord> _fetchedRecords;
        private uint _recordsToFetch;

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "loadcellSettings")]
        public AlibiMemory(IWorker worker, ILoadcell loadcell, ILoadcellSettings loadcellSettings, IRpcDispatcher dispatcher, bool isSupported, ITimerFactory timerFactory)
        {
            _worker = worker.ThrowIfNull("worker");
            _loadcell = loadcell.ThrowIfNull("loadcell");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
            _timerFactory = timerFactory.ThrowIfNull("timerFactory");
            _isSupported = isSupported;
        }

        public event EventHandler<AlibiMemoryStatusEventArgs> AlibiMemoryStatusChanged;

        public event EventHandler<BackgroundTasksStateChangeEventArgs> BackgroundTaskStateChanging;

        public AlibiMemoryStatus AlibiMemoryStatus
        {
            get { return _status; }
        }

        public ushort? RetentionPeriodInDays
        {
            get { return _retentionPeriodInDays; }
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                Execute(_proxy, proxy => proxy.SetRetentionPeriod(value.Value), "SetRetentionPeriod");
                _retentionPeriodInDays = value;
                FirePropertyChanged("RetentionPeriodInDays");
            }
        }

        public bool? IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                Execute(_proxy, proxy => proxy.SetAlibiMemoryActive(value.Value), "SetAlibiMemoryActive");
                _isEnabled = value;
                FirePropertyChanged("IsEnabled");
            }
        }

        public bool? IsSupported
        {
            get { return _isSupported && _isSupportedByHardware == true; }
        }

        public bool? IsSupportedByHardware
        {
            get { return _isSupportedByHardware; }
        }

        public AlibiError LastError
        {
            get { return _lastError; }
        }

        public uint? MaxRecordId
        {
            get
            {
                if (ServiceStatus == ServiceStatus.Started)
                {
                    _maxRecordId = Execute(_proxy, proxy => proxy.GetMaximalRecordId(), "GetMaximalRecordId");
                }

                return _maxRecordId;
            }
        }

        public ushort? MaxRetentionPeriodInDays
        {
            get { return _maxRetentionPeriodInDays; }
        }

        public void QueryAlibiMemoryInfo(Action<AlibiMemoryOperationResult, AlibiMemoryInfo> resultCallback)
        {
            resultCallback.ThrowIfNull("resultCallback");
            lock (_lock)
            {
                _infoCallbacks.Enqueue(resultCallback);
            }

            if (!TryExecute(proxy => proxy.GetRecordsInfo(), "GetRecordsInfo"))
            {
                lock (_lock)
                {
                    _infoCallbacks.Clear();
                }

                _worker.DoTask(() => resultCallback(AlibiMemoryOperationResult.GeneralError, null));
            }
        }

        public AlibiMemoryOperationResult StartQueryByIdRange(uint fromRecordId, uint toRecordId)
        {
            return Call(proxy => proxy.StartQueryByIdRange(fromRecordId, toRecordId), "StartQueryByIdRange");
        }

        public AlibiMemoryOperationResult StartQueryByDateRange(DateTime fromDate, DateTime toDate)
        {
            return Call(proxy => proxy.StartQueryByDateRange(fromDate.ToSensorDate(), toDate.ToSensorDate()), "StartQueryByDateRange");
        }

        public void FetchNextAlibiRecords(uint numberOfRecordsToFetch, Action<AlibiMemoryOperationResult, AlibiRecordsResult> resultCallback)
        {
            resultCallback.ThrowIfNull("resultCallback");
            lock (_lock)
            {
                if (_fetchCallback != null)
                {
                    _worker.DoTask(() => resultCallback(AlibiMemoryOperationResult.OperationRefused, null));
                    return;
                }

                _fetchCallback = resultCallback;
                _fetchedRecords = new List<AlibiRecord>();
                _recordsToFetch = numberOfRecordsToFetch;
            }

            if (numberOfRecordsToFetch == 0)
            {
                FinishFetch(AlibiMemoryOperationResult.Success, true);
                return;
            }

            RequestNextRecord();
        }

        public bool EndQuery()
        {
            return Call(proxy => proxy.EndQuery(), "EndQuery") == AlibiMemoryOperationResult.Success;
        }

        public void DeleteAllAlibiRecords(Action<AlibiMemoryOperationResult> resultCallback)
        {
            resultCallback.ThrowIfNull("resultCallback");
            lock (_lock)
            {
                _clearCallback = resultCallback;
            }

            RaiseBackgroundTasksState(BackgroundTasksState.Running);
            var result = Call(proxy => proxy.Clear(), "Clear");
            if (result != AlibiMemoryOperationResult.Success)
            {
                lock (_lock)
                {
                    _clearCallback = null;
                }

                RaiseBackgroundTasksState(BackgroundTasksState.Idle);
                _worker.DoTask(() => resultCallback(result));
            }
        }

        public void FormatAlibiMemory(Action<AlibiError> resultCallback)
        {
            resultCallback.ThrowIfNull("resultCallback");
            lock (_lock)
            {
                _formatCallback = resultCallback;
            }

            RaiseBackgroundTasksState(BackgroundTasksState.Running);
            if (!TryExecute(proxy => proxy.AlibiMemoryFormat(), "AlibiMemoryFormat"))
            {
                lock (_lock)
                {
                    _formatCallback = null;
                }

                RaiseBackgroundTasksState(BackgroundTasksState.Idle);
                _worker.DoTask(() => resultCallback(AlibiError.GeneralError));
            }
        }

        public GetAlibiMemoryVersionResult GetAlibiMemoryVersion()
        {
            return Execute(_proxy, proxy => proxy.GetAlibiMemoryVersion(), "GetAlibiMemoryVersion");
        }

        #region IAlibiMemoryCallbackServer

        public void OnClear(AlibiError error)
        {
            Action<AlibiMemoryOperationResult> callback;
            lock (_lock)
            {
                callback = _clearCallback;
                _clearCallback = null;
            }

            _lastError = error;
            RaiseBackgroundTasksState(BackgroundTasksState.Idle);
            RequestStatusRefresh();
            if (callback != null)
            {
                _worker.DoTask(() => callback(error == AlibiError.None ? AlibiMemoryOperationResult.Success : AlibiMemoryOperationResult.GeneralError));
            }
        }

        public void OnRecordsInfo(RecordsInfo recordsInfo, AlibiError error)
        {
            _lastError = error;
            AlibiMemoryInfo info = null;
            if (recordsInfo != null && error == AlibiError.None)
            {
                var total = (ulong)recordsInfo.NumberOfRecords + recordsInfo.EstimatedRemainingRecords;
                info = new AlibiMemoryInfo(
                    total == 0 ? (byte)0 : (byte)(recordsInfo.NumberOfRecords * 100UL / total),
                    recordsInfo.NumberOfRecords,
                    recordsInfo.EstimatedRemainingRecords,
                    recordsInfo.NumberOfRecords == 0 ? (DateTime?)null : recordsInfo.OldestRecordTimestamp.ToDateTime(),
                    recordsInfo.NumberOfRecords == 0 ? (DateTime?)null : recordsInfo.LatestRecordTimestamp.ToDateTime());
            }

            UpdateStatus(ToStatus(error, recordsInfo));

            Action<AlibiMemoryOperationResult, AlibiMemoryInfo> callback = null;
            lock (_lock)
            {
                if (_infoCallbacks.Count > 0)
                {
                    callback = _infoCallbacks.Dequeue();
                }
            }

            if (callback != null)
            {
                _worker.DoTask(() => callback(info != null ? AlibiMemoryOperationResult.Success : AlibiMemoryOperationResult.GeneralError, info));
            }
        }

        public void OnNextAlibiRecord(AlibiRecordResult alibiRecordResult, AlibiError error)
        {
            _lastError = error;
            if (error != AlibiError.None || alibiRecordResult == null)
            {
                FinishFetch(AlibiMemoryOperationResult.GeneralError, false);
                return;
            }

            bool complete;
            lock (_lock)
            {
                if (_fetchCallback == null)
                {
                    return;
                }

                if (alibiRecordResult.IsAlibiRecordAvailable && alibiRecordResult.AlibiRecord != null)
                {
                    var record = alibiRecordResult.AlibiRecord;
                    _fetchedRecords.Add(new AlibiRecord(record.Id, record.Timestamp.ToDateTime(), record.NetValue, record.TareValue, record.Unit, record.TareStatus, record.CrcValid));
                }

                complete = !alibiRecordResult.IsAlibiRecordAvailable || !alibiRecordResult.HasFurtherRecords || _fetchedRecords.Count >= _recordsToFetch;
            }

            if (complete)
            {
                FinishFetch(AlibiMemoryOperationResult.Success, alibiRecordResult.IsAlibiRecordAvailable && alibiRecordResult.HasFurtherRecords);
            }
            else
            {
                RequestNextRecord();
            }
        }

        public void OnAlibiMemoryFormatted(AlibiError error)
        {
            Action<AlibiError> callback;
            lock (_lock)
            {
                callback = _formatCallback;
                _formatCallback = null;
            }

            _lastError = error;
            RaiseBackgroundTasksState(BackgroundTasksState.Idle);
            RequestStatusRefresh();
            if (callback != null)
            {
                _worker.DoTask(() => callback(error));
            }
        }

        #endregion

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            if (!_isSupported)
            {
                return RpcDeviceServiceStartResult.Unavailable;
            }

            var device = rpcDeviceLookup.LookupSingle(AlibiMemoryProxy.AlibiMemoryInterfaceId, AlibiMemoryProxy.AlibiMemoryInterfaceVersion);
            if (device == null)
            {
                return rpcDeviceLookup.LookupSingle(AlibiMemoryProxy.AlibiMemoryInterfaceId) != null
                    ? RpcDeviceServiceStartResult.IncompatibleInterfaceVersion
                    : RpcDeviceServiceStartResult.MissingInterface;
            }

            var proxy = new AlibiMemoryProxy(device.NodeId, _dispatcher);
            lock (_lock)
            {
                _proxy.Set(proxy);
                _stub = new AlibiMemoryCallbackStub(this, _dispatcher);
            }

            try
            {
                _isSupportedByHardware = proxy.GetAlibiMemoryAvailable();
                if (_isSupportedByHardware == true)
                {
                    _isEnabled = proxy.GetAlibiMemoryActive();
                    _retentionPeriodInDays = proxy.GetRetentionPeriod();
                    _maxRetentionPeriodInDays = proxy.GetMaximalRetentionPeriod();
                    _maxRecordId = proxy.GetMaximalRecordId();
                    _lastError = proxy.GetLastAlibiMemoryError();
                }
            }
            catch (RpcException e)
            {
                Logger.Error("Reading the alibi memory state failed", e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (TimeoutException e)
            {
                Logger.Error("Reading the alibi memory state timed out", e);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            _loadcell.AlibiRecordWriteErrorEvent += OnAlibiRecordWriteError;
            if (_isSupportedByHardware == true)
            {
                _statusTimer = _timerFactory.CreateTimer(state => RequestStatusRefresh(), null, 0, StatusRefreshPeriod);
            }

            return RpcDeviceServiceStartResult.Success;
        }

        protected override void OnShuttingDown()
        {
            _loadcell.AlibiRecordWriteErrorEvent -= OnAlibiRecordWriteError;
            ReleaseResources();
        }

        protected override void ReleaseResources()
        {
            lock (_lock)
            {
                if (_statusTimer != null)
                {
                    _statusTimer.Dispose();
                    _statusTimer = null;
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

        private static AlibiMemoryStatus ToStatus(AlibiError error, RecordsInfo recordsInfo)
        {
            switch (error)
            {
                case AlibiError.None:
                    if (recordsInfo == null)
                    {
                        return AlibiMemoryStatus.Unknown;
                    }

                    if (recordsInfo.EstimatedRemainingRecords == 0)
                    {
                        return AlibiMemoryStatus.Full;
                    }

                    return recordsInfo.EstimatedRemainingRecords <= AlmostFullRemainingRecords ? AlibiMemoryStatus.AlmostFull : AlibiMemoryStatus.Ok;
                case AlibiError.MediaFull:
                    return AlibiMemoryStatus.NeedsToBeCleared;
                case AlibiError.Disabled:
                case AlibiError.NotInitialized:
                    return AlibiMemoryStatus.Unknown;
                default:
                    return AlibiMemoryStatus.IsNotWorking;
            }
        }

        private void OnAlibiRecordWriteError(object sender, AlibiRecordWriteErrorEventArgs e)
        {
            if (e.AlibiRecordWriteError == AlibiRecordWriteError.AlibiMemoryFull)
            {
                UpdateStatus(AlibiMemoryStatus.NeedsToBeCleared);
            }
            else if (e.AlibiRecordWriteError == AlibiRecordWriteError.AlibiMemoryFailure)
            {
                UpdateStatus(AlibiMemoryStatus.IsNotWorking);
            }
        }

        private void RequestStatusRefresh()
        {
            TryExecute(proxy => proxy.GetRecordsInfo(), "GetRecordsInfo");
        }

        private void RequestNextRecord()
        {
            if (!TryExecute(proxy => proxy.GetNextAlibiRecord(), "GetNextAlibiRecord"))
            {
                FinishFetch(AlibiMemoryOperationResult.GeneralError, false);
            }
        }

        private void FinishFetch(AlibiMemoryOperationResult result, bool hasFurtherRecords)
        {
            Action<AlibiMemoryOperationResult, AlibiRecordsResult> callback;
            List<AlibiRecord> records;
            lock (_lock)
            {
                callback = _fetchCallback;
                records = _fetchedRecords;
                _fetchCallback = null;
                _fetchedRecords = null;
            }

            if (callback != null)
            {
                var recordsResult = result == AlibiMemoryOperationResult.Success ? new AlibiRecordsResult(records, hasFurtherRecords) : null;
                _worker.DoTask(() => callback(result, recordsResult));
            }
        }

        private AlibiMemoryOperationResult Call(Action<IAlibiMemoryProxy> action, string description)
        {
            try
            {
                Execute(_proxy, action, description);
                return AlibiMemoryOperationResult.Success;
            }
            catch (AlibiMemoryOperationRefusedException)
            {
                return AlibiMemoryOperationResult.OperationRefused;
            }
            catch (AlibiMemoryOperationRefusedLftException)
            {
                return AlibiMemoryOperationResult.OperationRefused;
            }
            catch (Exception e)
            {
                Logger.Error(description + " failed", e);
                return AlibiMemoryOperationResult.GeneralError;
            }
        }

        private bool TryExecute(Action<IAlibiMemoryProxy> action, string description)
        {
            return Call(action, description) == AlibiMemoryOperationResult.Success;
        }

        private void UpdateStatus(AlibiMemoryStatus status)
        {
            lock (_lock)
            {
                if (_status == status)
                {
                    return;
                }

                _status = status;
            }

            var handler = AlibiMemoryStatusChanged;
            if (handler != null)
            {
                handler(this, new AlibiMemoryStatusEventArgs(status));
            }
        }

        private void RaiseBackgroundTasksState(BackgroundTasksState state)
        {
            var handler = BackgroundTaskStateChanging;
            if (handler != null)
            {
                handler(this, new BackgroundTasksStateChangeEventArgs(state));
            }
        }
    }
}
