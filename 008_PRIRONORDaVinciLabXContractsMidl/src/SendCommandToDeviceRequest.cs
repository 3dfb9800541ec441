namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    
    public class SendCommandToDeviceRequest : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Command
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(Object obj)
        {
            var typedObject = obj as SendCommandToDeviceRequest;
            if (typedObject == null)
                return false;
            
            if (ReferenceEquals(this, obj))
                return true;
            
            return Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SendCommandToDeviceRequest typedObject)
        {
            if (typedObject == null)
                return false;
            

            if (!EqualsHelper.Equals(Command, typedObject.Command))
            	return false;

            return true;

        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(this.Command);
            return hash;            
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual Byte HierarchyId { get; } = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  GetObjectData(SerializerWriter writer)
        {
            writer.Write(Command, 1024);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  SetObjectData(SerializerReader reader)
        {
            Command = reader.ReadString();
        }
		
    }

}
