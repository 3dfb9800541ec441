using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Wrapping object for result of method GetStoragePartitions
    /// </summary>
    public class GetStoragePartitionsResult : ICustomSerializable
    {
        /// <summary> Mask reflecting the available storage partitions </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public uint AvailablePartitions { get; set; }

        /// <summary> Mask reflecting the corrupt storage partitions </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public uint CorruptPartitions { get; set; }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetStoragePartitionsResult typedObject = obj as GetStoragePartitionsResult;
            if (typedObject == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected bool Equals(GetStoragePartitionsResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.AvailablePartitions != typedObject.AvailablePartitions)
            {
                return false;
            }

            if (this.CorruptPartitions != typedObject.CorruptPartitions)
            {
                return false;
            }

            return true;
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + this.AvailablePartitions.GetHashCode();
                hash = hash * 23 + this.CorruptPartitions.GetHashCode();
                return hash;
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.AvailablePartitions);
            writer.Write(this.CorruptPartitions);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.AvailablePartitions = reader.ReadUInt32();
            this.CorruptPartitions = reader.ReadUInt32();
        }
    }
}
