namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    
    /// <summary>
    /// Notification event containing a new adjustment result. This a variant of RawAdjustmentResult, but with some additional information to reconstruct
    /// a data protection audit trail (like in progress results), as well as an accessor for older entries for AdjustmentSummaryReports.
    /// </summary>
    public class OnAdjustmentResultCreatedNotification: ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AdjustmentHistoryEntry Result
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            OnAdjustmentResultCreatedNotification typedObject =  obj as OnAdjustmentResultCreatedNotification;
            if (typedObject == null)
            {
                return false;
            }
            
            return object.ReferenceEquals(this, obj) || Equals(typedObject);
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(OnAdjustmentResultCreatedNotification typedObject)
        {
            if (typedObject == null ) return false;
            
            if (!EqualsHelper.Equals(this.Result, typedObject.Result)) return false;
            
            return true;
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Result);

                return hash;
            }
        }

        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData( SerializerWriter writer )
        {
            writer.Write( this.Result );
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData( SerializerReader reader )
        {
            this.Result = reader.Read<AdjustmentHistoryEntry>();
        }
    }
}
