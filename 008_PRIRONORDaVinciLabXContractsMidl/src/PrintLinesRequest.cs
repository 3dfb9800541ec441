namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    
    public class PrintLinesRequest : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String[] Lines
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
            var typedObject = obj as PrintLinesRequest;
            if (typedObject == null)
                return false;
            
            if (ReferenceEquals(this, obj))
                return true;
            
            return Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PrintLinesRequest typedObject)
        {
            if (typedObject == null)
                return false;
            

            if (!EqualsHelper.Equals<string>((IEnumerable<string>)Lines, (IEnumerable<string>)typedObject.Lines))
            	return false;
            if (!DeviceType.Equals(typedObject.DeviceType))
            	return false;

            return true;

        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode<string>((IEnumerable<string>)this.Lines);
            hash = hash * 23 + this.DeviceType.GetHashCode();
            return hash;            
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual Byte HierarchyId { get; } = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  GetObjectData(SerializerWriter writer)
        {
            writer.Write(Lines, 1024, 255);
            writer.Write(DeviceType);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  SetObjectData(SerializerReader reader)
        {
            Lines = reader.ReadArrayString();
            DeviceType = reader.ReadEnum<PeripheralDeviceType>();
        }
		
    }

}
