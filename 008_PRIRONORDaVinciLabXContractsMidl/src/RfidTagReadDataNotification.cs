namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Communication;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class RfidTagReadDataNotification : ICustomSerializable
    {
        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte DeviceNumber
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagReadData TagReadData
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var casted = obj as RfidTagReadDataNotification;
            if (casted == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return this.Equals(casted);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidTagReadDataNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (this.DeviceNumber != typedObject.DeviceNumber)
            {
                return false;
            }
            if (!EqualsHelper.Equals(this.TagReadData, typedObject.TagReadData))
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int calculatedHashCode = 17;
            calculatedHashCode = calculatedHashCode * 23 + this.DeviceNumber.GetHashCode();
            calculatedHashCode = calculatedHashCode * 23 + HashCodeHelper.GetHashCode(this.TagReadData);
            return calculatedHashCode;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return (byte)0;
            }
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.DeviceNumber);
            writer.Write(this.TagReadData);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.DeviceNumber = reader.ReadUInt8();
            this.TagReadData = reader.Read<RfidTagReadData>();
        }
    }
}
