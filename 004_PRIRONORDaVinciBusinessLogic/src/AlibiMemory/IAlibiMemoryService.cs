/*
 * Declares the disposable alibi memory service: status, support and error properties, retention
 * settings, record queries and memory maintenance. Reading records takes several calls:
 * StartQueryByIdRange or StartQueryByDateRange returns a result at once, FetchNextAlibiRecords
 * asks for a number of records and answers through a callback, and EndQuery returns a bool. Info
 * queries and deletion report an AlibiMemoryOperationResult through a callback, formatting reports
 * an AlibiError, and the version is returned directly.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.AlibiMemory.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.AlibiMemory
{
    public interface IAlibiMemoryService : IDisposable
    {
        event EventHandler<AlibiMemoryStatusEventArgs> AlibiMemoryStatusChanged;
        event EventHandler<BackgroundTasksStateChangeEventArgs> BackgroundTaskStateChanging;

        event PropertyChangedEventHandler PropertyChanged;

        AlibiMemoryStatus AlibiMemoryStatus { get; }
        bool IsEnabled { get; set; }
        bool IsInErrorState { get; }
        /// <summary>
        /// IsSupported and IsSupportedByHardware are nullable, so a check has three cases to
        /// handle: true, false and null.
        /// </summary>
        bool? IsSupported { get; }
        bool? IsSupportedByHardware { get; }
        AlibiError LastError { get; }
        uint? MaxRecordId { get; }
        ushort? MaxRetentionPeriodInDays { get; }

        ushort? RetentionPeriodInDays { get; set; }

        void QueryAlibiMemoryInfo(Action<AlibiMemoryOperationResult, AlibiMemoryInfo> resultCallback);
        AlibiMemoryOperationResult StartQueryByIdRange(uint fromRecordId, uint toRecordId);
        AlibiMemoryOperationResult StartQueryByDateRange(DateTime fromDate, DateTime toDate);
        void FetchNextAlibiRecords(uint numberOfRecordsToFetch, Action<AlibiMemoryOperationResult, AlibiRecordsResult> resultCallback);
        bool EndQuery();
        void DeleteAllAlibiRecords(Action<AlibiMemoryOperationResult> resultCallback);
        void FormatAlibiMemory(Action<AlibiError> resultCallback);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        GetAlibiMemoryVersionResult GetAlibiMemoryVersion();

        void Activate();
    }
}
