namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    

    // SetIonizerConfigurationRequest
    public class SetIonizerConfigurationRequest : ICustomSerializable
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsIonizerAutomaticActive { get; set; }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool SetIonizerActiveAfterDoorOpened { get; set; }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int SetIonizationTimeAfterDoorClosedInSeconds { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte IonizerNumber { get; set; }
        
        #region Equals, GetHashCode
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            SetIonizerConfigurationRequest typedObject = obj as SetIonizerConfigurationRequest;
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
        protected bool Equals(SetIonizerConfigurationRequest typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.IsIonizerAutomaticActive != typedObject.IsIonizerAutomaticActive)
            {
                return false;
            }
            if (this.SetIonizerActiveAfterDoorOpened != typedObject.SetIonizerActiveAfterDoorOpened)
            {
                return false;
            }
            if (this.SetIonizationTimeAfterDoorClosedInSeconds != typedObject.SetIonizationTimeAfterDoorClosedInSeconds)
            {
                return false;
            }
            if (this.IonizerNumber != typedObject.IonizerNumber)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.IsIonizerAutomaticActive.GetHashCode();
            hash = hash * 23 + this.SetIonizerActiveAfterDoorOpened.GetHashCode();
            hash = hash * 23 + this.SetIonizationTimeAfterDoorClosedInSeconds.GetHashCode();
            hash = hash * 23 + this.IonizerNumber.GetHashCode();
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
            writer.Write(this.IsIonizerAutomaticActive);
            writer.Write(this.SetIonizerActiveAfterDoorOpened);
            writer.Write(this.SetIonizationTimeAfterDoorClosedInSeconds);
            writer.Write(this.IonizerNumber);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.IsIonizerAutomaticActive = reader.ReadBool();
            this.SetIonizerActiveAfterDoorOpened = reader.ReadBool();
            this.SetIonizationTimeAfterDoorClosedInSeconds = reader.ReadInt32();
            this.IonizerNumber = reader.ReadUInt8();
        }
        #endregion
    }
}
