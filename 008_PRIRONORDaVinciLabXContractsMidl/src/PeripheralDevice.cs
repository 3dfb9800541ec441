namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Communication;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class PeripheralDevice : ICustomSerializable
    {
        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PeripheralDeviceType DeviceType
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Name
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsSoftwareUpdateNeeded
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var casted = obj as PeripheralDevice;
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
        protected bool Equals(PeripheralDevice typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (this.DeviceType != typedObject.DeviceType)
            {
                return false;
            }
            if (!EqualsHelper.Equals(this.Name, typedObject.Name))
            {
                return false;
            }
            if (this.IsSoftwareUpdateNeeded != typedObject.IsSoftwareUpdateNeeded)
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int calculatedHashCode = 17;
            calculatedHashCode = calculatedHashCode * 23 + this.DeviceType.GetHashCode();
            calculatedHashCode = calculatedHashCode * 23 + HashCodeHelper.GetHashCode(this.Name);
            calculatedHashCode = calculatedHashCode * 23 + this.IsSoftwareUpdateNeeded.GetHashCode();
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
            writer.Write(this.DeviceType);
            writer.Write(this.Name, 1024);
            writer.Write(this.IsSoftwareUpdateNeeded);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.DeviceType = reader.ReadEnum<PeripheralDeviceType>();
            this.Name = reader.ReadString();
            this.IsSoftwareUpdateNeeded = reader.ReadBool();
        }
    }
}
