namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    
    /// <summary>
    /// Contains a chunk of samples of an ongoing StartIntervalWeighingRequest
    /// </summary>
    public class IntervalDataNotification: ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public IntervalWeighingSample[] Samples
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            IntervalDataNotification typedObject =  obj as IntervalDataNotification;
            if (typedObject == null)
            {
                return false;
            }
            
            return object.ReferenceEquals(this, obj) || Equals(typedObject);
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(IntervalDataNotification typedObject)
        {
            if (typedObject == null ) return false;
            
            if (!EqualsHelper.Equals<IntervalWeighingSample>(this.Samples, typedObject.Samples)) return false;
            
            return true;
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode<IntervalWeighingSample>(this.Samples);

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
            writer.Write( this.Samples, 100 );
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData( SerializerReader reader )
        {
            this.Samples = reader.ReadArray<IntervalWeighingSample>();
        }
    }
}
