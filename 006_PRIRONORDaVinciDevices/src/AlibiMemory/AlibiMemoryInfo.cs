/*
 * Holds a snapshot of alibi memory usage. The constructor copies its five arguments into
 * properties with private setters, so the values cannot change after construction.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public class AlibiMemoryInfo
    {
        public AlibiMemoryInfo(byte usedMemoryInPercent, uint numberOfRecords, uint numberOfEstimatedRemainingRecords,
            DateTime? oldestRecordTimestamp, DateTime? newestRecordTimestamp)
        {
            UsedMemoryInPercent = usedMemoryInPercent;
            NumberOfRecords = numberOfRecords;
            NumberOfEstimatedRemainingRecords = numberOfEstimatedRemainingRecords;
            // Both timestamps are nullable, so either may be passed as null, and nothing here
            // checks that the oldest precedes the newest.
            OldestRecordTimestamp = oldestRecordTimestamp;
            NewestRecordTimestamp = newestRecordTimestamp;
        }

        public byte UsedMemoryInPercent { get; private set; }
        public uint NumberOfRecords { get; private set; }
        public uint NumberOfEstimatedRemainingRecords { get; private set; }
        public DateTime? OldestRecordTimestamp { get; private set; }
        public DateTime? NewestRecordTimestamp { get; private set; }
    }
}
