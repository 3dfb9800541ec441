namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Communication;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class RfidTagWriteDataRequest : ICustomSerializable
    {
        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte DeviceNumber
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] Uid
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint Address
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] TagData
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var casted = obj as RfidTagWriteDataRequest;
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
        protected bool Equals(RfidTagWriteDataRequest typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (this.DeviceNumber != typedObject.DeviceNumber)
            {
                return false;
            }
            if (this.Driver != typedObject.Driver)
            {
                return false;
            }
            if (!EqualsHelper.Equals<byte>(this.Uid, typedObject.Uid))
            {
                return false;
            }
            if (this.Address != typedObject.Address)
            {
                return false;
            }
            if (!EqualsHelper.Equals<byte>(this.TagData, typedObject.TagData))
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
            calculatedHashCode = calculatedHashCode * 23 + this.Driver.GetHashCode();
            calculatedHashCode = calculatedHashCode * 23 + HashCodeHelper.GetHashCode(this.Uid);
            calculatedHashCode = calculatedHashCode * 23 + this.Address.GetHashCode();
            calculatedHashCode = calculatedHashCode * 23 + HashCodeHelper.GetHashCode(this.TagData);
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
            writer.Write(this.Driver);
            writer.Write(this.Uid, 10);
            writer.Write(this.Address);
            writer.Write(this.TagData, 128);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.DeviceNumber = reader.ReadUInt8();
            this.Driver = reader.ReadUInt8();
            this.Uid = reader.ReadArrayUInt8();
            this.Address = reader.ReadUInt32();
            this.TagData = reader.ReadArrayUInt8();
        }
    }
}
