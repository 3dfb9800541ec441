namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    
    /// <summary>
    /// Contains the state of an ongoing StartIntervalWeighingRequest
    /// </summary>
    public class IntervalWeighingNotification: ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public IntervalWeighingState State
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            IntervalWeighingNotification typedObject =  obj as IntervalWeighingNotification;
            if (typedObject == null)
            {
                return false;
            }
            
            return object.ReferenceEquals(this, obj) || Equals(typedObject);
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(IntervalWeighingNotification typedObject)
        {
            if (typedObject == null ) return false;
            
            if ( this.State != typedObject.State ) return false;
            
            return true;
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + this.State.GetHashCode();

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
            writer.Write( this.State );
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData( SerializerReader reader )
        {
            this.State = reader.ReadEnum<IntervalWeighingState>();
        }
    }
}
