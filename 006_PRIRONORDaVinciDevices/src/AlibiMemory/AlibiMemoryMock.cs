namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.AlibiMemory.Generated;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Simulated alibi memory used with the mock bridge: the records live in memory only, the retention period is
    /// kept in the database as the memory keeps it. The mock loadcell adds one record per main result
    /// (AddAlibiRecordToInternalCache with the id of GetNextAlibiId).
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class AlibiMemoryMock : RpcDeviceMockBase, IAlibiMemory
    {
        private const uint Capacity = 100000;
        private const ushort MaximalRetentionPeriodInDays = 3650;
        private const string MockVersion = "Mock";
        private const string RetentionPeriodKey = "AlibiMemoryMock.RetentionPeriodInDays";

        private readonly object _lock = new object();
        private readonly List<AlibiRecord> _records = new List<AlibiRecord>();
        private readonly IAlibiMemorySettings _settings;
        private readonly ISystemSettingsEntityRepository _storedSettings;
        private readonly bool _isSupported;
        private ushort _retentionPeriodInDays = MaximalRetentionPeriodInDays;
        private uint _lastId;
        private Queue<AlibiRecord> _query;
        private AlibiMemoryStatus _status = AlibiMemoryStatus.Ok;

        public AlibiMemoryMock(ILoadcellSettings loadcellSettings, IAlibiMemorySettings settings, IDaVinciDatabase database, bool isSupported)
        {
            _settings = settings.ThrowIfNull("settings");
            _isSupported = isSupported;
            _storedSettings = database.ThrowIfNull("database").SettingDal.SystemSettingsEntityRepository;
            var stored = _storedSettings.SelectByKey(RetentionPeriodKey).FirstOrDefault();
            if (stored != null)
            {
                _retentionPeriodInDays = ushort.Parse(stored.Value, CultureInfo.InvariantCulture);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<AlibiMemoryStatusEventArgs> AlibiMemoryStatusChanged;

#pragma warning disable 67 // the simulation runs no background tasks
        public event EventHandler<BackgroundTasksStateChangeEventArgs> BackgroundTaskStateChanging;
#pragma warning restore 67

        /// <summary>
        /// Id the next record gets: one above the highest id written so far.
        /// </summary>
        public uint GetNextAlibiId
        {
            get
            {
                lock (_lock)
                {
                    return _lastId + 1;
                }
            }
        }

        public ushort? RetentionPeriodInDays
        {
            get { return _isSupported ? _retentionPeriodInDays : (ushort?)null; }
            set
            {
                if (!_isSupported || !value.HasValue)
                {
                    return;
                }

                if (value.Value > MaximalRetentionPeriodInDays)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _retentionPeriodInDays = value.Value;
                var stored = _storedSettings.SelectByKey(RetentionPeriodKey).FirstOrDefault();
                if (stored == null)
                {
                    _storedSettings.Create(DateTime.UtcNow, RetentionPeriodKey, value.Value.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    stored.Value = value.Value.ToString(CultureInfo.InvariantCulture);
                    _storedSettings.Save(stored);
                }

                OnPropertyChanged("RetentionPeriodInDays");
            }
        }

        public bool? IsEnabled
        {
            get { return _isSupported ? _settings.MockAlibiIsEnabled : (bool?)null; }
            set
            {
                if (!_isSupported || !value.HasValue || _settings.MockAlibiIsEnabled == value.Value)
                {
                    return;
                }

                _settings.MockAlibiIsEnabled = value.Value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool? IsSupported
        {
            get { return _isSupported; }
        }

        public bool? IsSupportedByHardware
        {
            get { return _isSupported; }
        }

        public AlibiError LastError
        {
            get { return AlibiError.None; }
        }

        public uint? MaxRecordId
        {
            get
            {
                lock (_lock)
                {
                    return _lastId;
                }
            }
        }

        public ushort? MaxRetentionPeriodInDays
        {
            get { return _isSupported ? MaximalRetentionPeriodInDays : (ushort?)null; }
        }

        public AlibiMemoryStatus AlibiMemoryStatus
        {
            get { return _status; }
        }

        public void AddAlibiRecordToInternalCache(AlibiRecord record)
        {
            record.ThrowIfNull("record");
            lock (_lock)
            {
                _records.Add(record);
                _lastId = Math.Max(_lastId, record.Id);
            }

            UpdateStatus();
        }

        public void QueryAlibiMemoryInfo(Action<AlibiMemoryOperationResult, AlibiMemoryInfo> resultCallback)
        {
            AlibiMemoryInfo info;
            lock (_lock)
            {
                var records = CurrentRecords();
                var count = (uint)records.Count;
                info = new AlibiMemoryInfo(
                    (byte)(Math.Min(count, Capacity) * 100 / Capacity),
                    count,
                    count >= Capacity ? 0 : Capacity - count,
                    records.Count == 0 ? (DateTime?)null : records.Min(r => r.GenerationTimestamp),
                    records.Count == 0 ? (DateTime?)null : records.Max(r => r.GenerationTimestamp));
            }

            resultCallback(AlibiMemoryOperationResult.Success, info);
        }

        public AlibiMemoryOperationResult StartQueryByIdRange(uint fromRecordId, uint toRecordId)
        {
            return StartQuery(r => r.Id >= fromRecordId && r.Id <= toRecordId);
        }

        public AlibiMemoryOperationResult StartQueryByDateRange(DateTime fromDate, DateTime toDate)
        {
            return StartQuery(r => r.GenerationTimestamp.Date >= fromDate.Date && r.GenerationTimestamp.Date <= toDate.Date);
        }

        public void FetchNextAlibiRecords(uint numberOfRecordsToFetch, Action<AlibiMemoryOperationResult, AlibiRecordsResult> resultCallback)
        {
            AlibiRecordsResult result = null;
            lock (_lock)
            {
                if (_query != null)
                {
                    var fetched = new List<AlibiRecord>();
                    while (fetched.Count < numberOfRecordsToFetch && _query.Count > 0)
                    {
                        fetched.Add(_query.Dequeue());
                    }

                    result = new AlibiRecordsResult(fetched, _query.Count > 0);
                }
            }

            resultCallback(result == null ? AlibiMemoryOperationResult.OperationRefused : AlibiMemoryOperationResult.Success, result);
        }

        public bool EndQuery()
        {
            lock (_lock)
            {
                var wasRunning = _query != null;
                _query = null;
                return wasRunning;
            }
        }

        public void DeleteAllAlibiRecords(Action<AlibiMemoryOperationResult> resultCallback)
        {
            Clear();
            resultCallback(AlibiMemoryOperationResult.Success);
        }

        public void FormatAlibiMemory(Action<AlibiError> resultCallback)
        {
            Clear();
            resultCallback(AlibiError.None);
        }

        public GetAlibiMemoryVersionResult GetAlibiMemoryVersion()
        {
            return new GetAlibiMemoryVersionResult { Version = MockVersion, LastError = AlibiError.None };
        }

        protected override void OnStart()
        {
        }

        protected override void OnShutdown()
        {
            EndQuery();
        }

        private AlibiMemoryOperationResult StartQuery(Func<AlibiRecord, bool> filter)
        {
            lock (_lock)
            {
                if (_query != null)
                {
                    return AlibiMemoryOperationResult.OperationRefused;
                }

                _query = new Queue<AlibiRecord>(CurrentRecords().Where(filter).OrderBy(r => r.Id));
                return AlibiMemoryOperationResult.Success;
            }
        }

        /// <summary>
        /// The records within the retention period; older ones are dropped.
        /// </summary>
        private List<AlibiRecord> CurrentRecords()
        {
            var oldest = DateTime.Now.AddDays(-_retentionPeriodInDays);
            _records.RemoveAll(r => r.GenerationTimestamp < oldest);
            return _records;
        }

        private void Clear()
        {
            lock (_lock)
            {
                _records.Clear();
                _query = null;
            }

            UpdateStatus();
        }

        private void UpdateStatus()
        {
            AlibiMemoryStatus status;
            lock (_lock)
            {
                var count = (uint)_records.Count;
                status = count >= Capacity ? AlibiMemoryStatus.Full
                    : count >= Capacity / 10 * 9 ? AlibiMemoryStatus.AlmostFull
                    : AlibiMemoryStatus.Ok;
                if (status == _status)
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

            OnPropertyChanged("AlibiMemoryStatus");
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
