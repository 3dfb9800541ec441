/*
 * Exposes the alibi memory as an RPC device service that also raises status and property change
 * notifications. Its nullable properties allow a value to be unknown. Records are read by starting
 * a query by id or date range, fetching batches through a callback, and then calling EndQuery.
 * Info queries, clearing and formatting report their results through callbacks.
 */
namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework.Util;
    using PRIRONOR.DaVinci.Devices.AlibiMemory.Generated;

    public interface IAlibiMemory: IRpcDeviceService, IAlibiMemoryStatusNotifier, INotifyPropertyChanged
    {
        event EventHandler<BackgroundTasksStateChangeEventArgs> BackgroundTaskStateChanging;

        ushort? RetentionPeriodInDays { get; set; }

        bool? IsEnabled { get; set; }

        bool? IsSupported { get; }

        bool? IsSupportedByHardware { get; }

        AlibiError LastError { get; }

        uint? MaxRecordId { get; }

        ushort? MaxRetentionPeriodInDays { get; }

        void QueryAlibiMemoryInfo(Action<AlibiMemoryOperationResult, AlibiMemoryInfo> resultCallback);
        
        AlibiMemoryOperationResult StartQueryByIdRange(uint fromRecordId, uint toRecordId);
        
        AlibiMemoryOperationResult StartQueryByDateRange(DateTime fromDate, DateTime toDate);
        
        void FetchNextAlibiRecords(uint numberOfRecordsToFetch, Action<AlibiMemoryOperationResult, AlibiRecordsResult> resultCallback);

        bool EndQuery();
        
        void DeleteAllAlibiRecords(Action<AlibiMemoryOperationResult> resultCallback);
        
        /// <summary>
        /// Unlike the other callbacks, this one gets the raw AlibiError instead of an
        /// AlibiMemoryOperationResult.
        /// </summary>
        void FormatAlibiMemory(Action<AlibiError> resultCallback);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        GetAlibiMemoryVersionResult GetAlibiMemoryVersion();
    }
}
