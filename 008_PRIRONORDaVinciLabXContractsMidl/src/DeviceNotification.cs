namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    
    public class DeviceNotification : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public StringToDeviceStatus StringToDeviceStatus
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(Object obj)
        {
            var typedObject = obj as DeviceNotification;
            if (typedObject == null)
                return false;
            
            if (ReferenceEquals(this, obj))
                return true;
            
            return Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DeviceNotification typedObject)
        {
            if (typedObject == null)
                return false;
            
            if (!this.StringToDeviceStatus.Equals(typedObject.StringToDeviceStatus))
            	return false;

            return true;

        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + this.StringToDeviceStatus.GetHashCode();
            return hash;            
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual Byte HierarchyId { get; } = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.StringToDeviceStatus);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  SetObjectData(SerializerReader reader)
        {
            this.StringToDeviceStatus = reader.ReadEnum<StringToDeviceStatus>();
        }
		
    }

}
