namespace PRIRONOR.DaVinci.Devices.AlibiMemory.Generated
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.BaseFramework.Util;
    using PRIRONOR.DaVinci.Devices.MtRpc.Common;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IAlibiMemoryProxy : IProxy
    {
        void Clear();
      
        void Clear(Nullable<int> millisecondsTimeout);
      
        UInt16 GetRetentionPeriod();
      
        UInt16 GetRetentionPeriod(Nullable<int> millisecondsTimeout);
      
        void SetRetentionPeriod(UInt16 retentionPeriodInDays);
      
        void SetRetentionPeriod(UInt16 retentionPeriodInDays, Nullable<int> millisecondsTimeout);
      
        void GetRecordsInfo();
      
        void GetRecordsInfo(Nullable<int> millisecondsTimeout);
      
        void StartQueryByIdRange(UInt32 startId, UInt32 endId);
      
        void StartQueryByIdRange(UInt32 startId, UInt32 endId, Nullable<int> millisecondsTimeout);
      
        void StartQueryByDateRange(SensorDate startDate, SensorDate endDate);
      
        void StartQueryByDateRange(SensorDate startDate, SensorDate endDate, Nullable<int> millisecondsTimeout);
      
        void EndQuery();
      
        void EndQuery(Nullable<int> millisecondsTimeout);
      
        void GetNextAlibiRecord();
      
        void GetNextAlibiRecord(Nullable<int> millisecondsTimeout);
      
        Boolean GetAlibiMemoryAvailable();
      
        Boolean GetAlibiMemoryAvailable(Nullable<int> millisecondsTimeout);
      
        Boolean GetAlibiMemoryActive();
      
        Boolean GetAlibiMemoryActive(Nullable<int> millisecondsTimeout);
      
        void SetAlibiMemoryActive(Boolean active);
      
        void SetAlibiMemoryActive(Boolean active, Nullable<int> millisecondsTimeout);
      
        AlibiError GetLastAlibiMemoryError();
      
        AlibiError GetLastAlibiMemoryError(Nullable<int> millisecondsTimeout);
      
        UInt32 GetMaximalRecordId();
      
        UInt32 GetMaximalRecordId(Nullable<int> millisecondsTimeout);
      
        UInt16 GetMaximalRetentionPeriod();
      
        UInt16 GetMaximalRetentionPeriod(Nullable<int> millisecondsTimeout);
      
        void AlibiMemoryFormat();
      
        void AlibiMemoryFormat(Nullable<int> millisecondsTimeout);
      
        GetAlibiMemoryVersionResult GetAlibiMemoryVersion();
      
        GetAlibiMemoryVersionResult GetAlibiMemoryVersion(Nullable<int> millisecondsTimeout);
    }
}
