namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    

    // RfidTagWriteDataNotification
    public class RfidTagWriteDataNotification : ICustomSerializable
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte DeviceNumber { get; set; }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagWriteState TagWriteState { get; set; }
        
        #region Equals, GetHashCode
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            RfidTagWriteDataNotification typedObject = obj as RfidTagWriteDataNotification;
            if (typedObject == null)
            {       
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }   

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidTagWriteDataNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.DeviceNumber != typedObject.DeviceNumber)
            {
                return false;
            }
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.TagWriteState, typedObject.TagWriteState))
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.DeviceNumber.GetHashCode();
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TagWriteState);
            return hash;
        }
        #endregion
        #region Serialization
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get 
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.DeviceNumber);
            writer.Write(this.TagWriteState);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.DeviceNumber = reader.ReadUInt8();
            this.TagWriteState = reader.Read<RfidTagWriteState>();
        }
        #endregion
    }
}
