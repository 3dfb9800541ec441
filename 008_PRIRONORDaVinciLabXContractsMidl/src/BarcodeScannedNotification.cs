namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    
    public class BarcodeScannedNotification : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Barcode
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(Object obj)
        {
            var typedObject = obj as BarcodeScannedNotification;
            if (typedObject == null)
                return false;
            
            if (ReferenceEquals(this, obj))
                return true;
            
            return Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(BarcodeScannedNotification typedObject)
        {
            if (typedObject == null)
                return false;
            

            if (!EqualsHelper.Equals(Barcode, typedObject.Barcode))
            	return false;

            return true;

        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(this.Barcode);
            return hash;            
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual Byte HierarchyId { get; } = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  GetObjectData(SerializerWriter writer)
        {
            writer.Write(Barcode, 1024);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void  SetObjectData(SerializerReader reader)
        {
            Barcode = reader.ReadString();
        }
		
    }

}
