using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.AlibiMemory.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.AlibiMemory
{
    /// <summary>
    /// Business side of the alibi memory device: passes the operations on to the device and its
    /// status, background task and property events on to the subscribers once activated. The
    /// memory counts as in error state while the device reports an error other than Disabled.
    /// </summary>
    public sealed class AlibiMemoryService : IAlibiMemoryService
    {
        private readonly IAlibiMemory _alibiMemory;
        private bool _isActivated;
        private bool _disposed;

        public AlibiMemoryService(IAlibiMemory alibiMemory)
        {
            _alibiMemory = alibiMemory.ThrowIfNull("alibiMemory");
        }

        public event EventHandler<AlibiMemoryStatusEventArgs> AlibiMemoryStatusChanged;

        public event EventHandler<BackgroundTasksStateChangeEventArgs> BackgroundTaskStateChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        public AlibiMemoryStatus AlibiMemoryStatus
        {
            get { return _alibiMemory.AlibiMemoryStatus; }
        }

        public bool IsEnabled
        {
            get { return _alibiMemory.IsEnabled == true; }
            set { _alibiMemory.IsEnabled = value; }
        }

        public bool IsInErrorState
        {
            get
            {
                var lastError = _alibiMemory.LastError;
                return lastError != AlibiError.None && lastError != AlibiError.Disabled;
            }
        }

        public bool? IsSupported
        {
            get { return _alibiMemory.IsSupported; }
        }

        public bool? IsSupportedByHardware
        {
            get { return _alibiMemory.IsSupportedByHardware; }
        }

        public AlibiError LastError
        {
            get { return _alibiMemory.LastError; }
        }

        public uint? MaxRecordId
        {
            get { return _alibiMemory.MaxRecordId; }
        }

        public ushort? MaxRetentionPeriodInDays
        {
            get { return _alibiMemory.MaxRetentionPeriodInDays; }
        }

        public ushort? RetentionPeriodInDays
        {
            get { return _alibiMemory.RetentionPeriodInDays; }
            set { _alibiMemory.RetentionPeriodInDays = value; }
        }

        /// <summary>
        /// Starts passing the device's events on; a second call does nothing.
        /// </summary>
        public void Activate()
        {
            if (_isActivated || _disposed)
            {
                return;
            }

            _isActivated = true;
            _alibiMemory.AlibiMemoryStatusChanged += OnAlibiMemoryStatusChanged;
            _alibiMemory.BackgroundTaskStateChanging += OnBackgroundTaskStateChanging;
            _alibiMemory.PropertyChanged += OnAlibiMemoryPropertyChanged;
        }

        public void QueryAlibiMemoryInfo(Action<AlibiMemoryOperationResult, AlibiMemoryInfo> resultCallback)
        {
            _alibiMemory.QueryAlibiMemoryInfo(resultCallback);
        }

        public AlibiMemoryOperationResult StartQueryByIdRange(uint fromRecordId, uint toRecordId)
        {
            return _alibiMemory.StartQueryByIdRange(fromRecordId, toRecordId);
        }

        public AlibiMemoryOperationResult StartQueryByDateRange(DateTime fromDate, DateTime toDate)
        {
            return _alibiMemory.StartQueryByDateRange(fromDate, toDate);
        }

        public void FetchNextAlibiRecords(uint numberOfRecordsToFetch, Action<AlibiMemoryOperationResult, AlibiRecordsResult> resultCallback)
        {
            _alibiMemory.FetchNextAlibiRecords(numberOfRecordsToFetch, resultCallback);
        }

        public bool EndQuery()
        {
            return _alibiMemory.EndQuery();
        }

        public void DeleteAllAlibiRecords(Action<AlibiMemoryOperationResult> resultCallback)
        {
            _alibiMemory.DeleteAllAlibiRecords(resultCallback);
        }

        public void FormatAlibiMemory(Action<AlibiError> resultCallback)
        {
            _alibiMemory.FormatAlibiMemory(resultCallback);
        }

        public GetAlibiMemoryVersionResult GetAlibiMemoryVersion()
        {
            return _alibiMemory.GetAlibiMemoryVersion();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (_isActivated)
            {
                _alibiMemory.AlibiMemoryStatusChanged -= OnAlibiMemoryStatusChanged;
                _alibiMemory.BackgroundTaskStateChanging -= OnBackgroundTaskStateChanging;
                _alibiMemory.PropertyChanged -= OnAlibiMemoryPropertyChanged;
                _isActivated = false;
            }
        }

        private void OnAlibiMemoryStatusChanged(object sender, AlibiMemoryStatusEventArgs e)
        {
            var handler = AlibiMemoryStatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnBackgroundTaskStateChanging(object sender, BackgroundTasksStateChangeEventArgs e)
        {
            var handler = BackgroundTaskStateChanging;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnAlibiMemoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }

            if (e.PropertyName == "LastError" && handler != null)
            {
                handler(this, new PropertyChangedEventArgs("IsInErrorState"));
            }
        }
    }
}
