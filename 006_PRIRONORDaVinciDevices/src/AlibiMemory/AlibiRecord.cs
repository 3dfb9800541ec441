/*
 * Holds one alibi record exactly as passed to its constructor: id, timestamp, net and tare values,
 * weight unit, tare status and a checksum flag. All properties have private setters, so they are
 * fixed after construction.
 */
using System;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public class AlibiRecord
    {
        public AlibiRecord(uint id, DateTime generationTimestamp, string netWeightValue, string tareWeightValue, WeightUnit weightUnit, TareStatus tareStatus, bool checksumOk)
        {
            Id = id;
            GenerationTimestamp = generationTimestamp;
            // Weights are kept as strings as given, with no parsing or validation here.
            NetWeightValue = netWeightValue;
            TareWeightValue = tareWeightValue;
            WeightUnit = weightUnit;
            TareStatus = tareStatus;
            ChecksumOk = checksumOk;
        }

        public uint Id { get; private set; }
        public DateTime GenerationTimestamp { get; private set; }
        public string NetWeightValue { get; private set; }
        public string TareWeightValue { get; private set; }
        public WeightUnit WeightUnit { get; private set; }
        public TareStatus TareStatus { get; private set; }
        public bool ChecksumOk { get; private set; }
    }
}
