namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    
    public class PrintLinesNotification : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PrintStatus PrintStatus
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PeripheralDeviceType DeviceType
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(Object obj)
        {
            var typedObject = obj as PrintLinesNotification;
            if (typedObject == null)
                return false;
            
            if (ReferenceEquals(this, obj))
                return true;
            
            return Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PrintLinesNotification typedObject)
        {
            if (typedObject == null)
                return false;
            
            if (!this.PrintStatus.Equals(typedObject.PrintStatus))
            	return false;
            if (!DeviceType.Equals(typedObject.DeviceType))
            	return false;

            return true;

        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + this.PrintStatus.GetHashCode();
            hash = hash * 23 + this.DeviceType.GetHashCode();
            return hash;            
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual Byte HierarchyId { get; } = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.PrintStatus);
            writer.Write(DeviceType);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  SetObjectData(SerializerReader reader)
        {
            this.PrintStatus = reader.ReadEnum<PrintStatus>();
            DeviceType = reader.ReadEnum<PeripheralDeviceType>();
        }
		
    }

}
