namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    

    // GetIonizerStateReply
    public class GetIonizerStateReply : ICustomSerializable
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public IonizerState InnerIonizerState { get; set; }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public IonizerState OuterIonizerState { get; set; }
        
        #region Equals, GetHashCode
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetIonizerStateReply typedObject = obj as GetIonizerStateReply;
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
        protected bool Equals(GetIonizerStateReply typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.InnerIonizerState != typedObject.InnerIonizerState)
            {
                return false;
            }
            if (this.OuterIonizerState != typedObject.OuterIonizerState)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.InnerIonizerState.GetHashCode();
            hash = hash * 23 + this.OuterIonizerState.GetHashCode();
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
            writer.Write(this.InnerIonizerState);
            writer.Write(this.OuterIonizerState);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.InnerIonizerState = reader.ReadEnum<IonizerState>();
            this.OuterIonizerState = reader.ReadEnum<IonizerState>();
        }
        #endregion
    }
}
