namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Describes WeightMeasurement: one weight measurement with its values, state and timestamps.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class WeightMeasurement : ICustomSerializable
    {
        public WeightMeasurementValue GrossWeight { get; set; }

        public WeightMeasurementValue NetWeight { get; set; }

        public WeightMeasurementValue TareWeight { get; set; }

        public WeightMeasurementResultState State { get; set; }

        public RpcDateTime Timestamp { get; set; }

        public RpcDateTime TareTimestamp { get; set; }

        public Boolean WasAlibiEntryWritten { get; set; }

        public UInt32 AlibiId { get; set; }

        public RpcGuid ToleranceProfileId { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            WeightMeasurement typedObject = obj as WeightMeasurement;
            if (typedObject == null)
            {
                return false;
            }
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            return EqualsHelper.Equals(this.GrossWeight, typedObject.GrossWeight)
                && EqualsHelper.Equals(this.NetWeight, typedObject.NetWeight)
                && EqualsHelper.Equals(this.TareWeight, typedObject.TareWeight)
                && EqualsHelper.Equals(this.State, typedObject.State)
                && EqualsHelper.Equals(this.Timestamp, typedObject.Timestamp)
                && EqualsHelper.Equals(this.TareTimestamp, typedObject.TareTimestamp)
                && this.WasAlibiEntryWritten == typedObject.WasAlibiEntryWritten
                && this.AlibiId == typedObject.AlibiId
                && EqualsHelper.Equals(this.ToleranceProfileId, typedObject.ToleranceProfileId);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.GrossWeight);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.NetWeight);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.TareWeight);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.State);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Timestamp);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.TareTimestamp);
                hash = hash * 23 + this.WasAlibiEntryWritten.GetHashCode();
                hash = hash * 23 + this.AlibiId.GetHashCode();
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.ToleranceProfileId);
                return hash;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write((ICustomSerializable)this.GrossWeight);
            writer.Write((ICustomSerializable)this.NetWeight);
            writer.Write((ICustomSerializable)this.TareWeight);
            writer.Write((ICustomSerializable)this.State);
            writer.Write((ICustomSerializable)this.Timestamp);
            writer.Write((ICustomSerializable)this.TareTimestamp);
            writer.Write(this.WasAlibiEntryWritten);
            writer.Write(this.AlibiId);
            writer.Write((ICustomSerializable)this.ToleranceProfileId);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.GrossWeight = reader.Read<WeightMeasurementValue>();
            this.NetWeight = reader.Read<WeightMeasurementValue>();
            this.TareWeight = reader.Read<WeightMeasurementValue>();
            this.State = reader.Read<WeightMeasurementResultState>();
            this.Timestamp = reader.Read<RpcDateTime>();
            this.TareTimestamp = reader.Read<RpcDateTime>();
            this.WasAlibiEntryWritten = reader.ReadBool();
            this.AlibiId = reader.ReadUInt32();
            this.ToleranceProfileId = reader.Read<RpcGuid>();
        }
    }
}
