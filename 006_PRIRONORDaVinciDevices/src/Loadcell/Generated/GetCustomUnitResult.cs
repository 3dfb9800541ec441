namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Wrapping object for result of method GetCustomUnit
    /// </summary>
    public class GetCustomUnitResult : ICustomSerializable
    {
        /// <summary> The custom unit data </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public CustomUnitData Data { get; set; }

        /// <summary> The ID of the custom unit </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public byte CustomUnitId { get; set; }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetCustomUnitResult typedObject = obj as GetCustomUnitResult;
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
        protected bool Equals(GetCustomUnitResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Data, typedObject.Data))
            {
                return false;
            }

            if (this.CustomUnitId != typedObject.CustomUnitId)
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
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Data);
                hash = hash * 23 + this.CustomUnitId.GetHashCode();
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
            writer.Write(this.Data);
            writer.Write(this.CustomUnitId);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.Data = reader.Read<CustomUnitData>();
            this.CustomUnitId = reader.ReadUInt8();
        }
    }
}
