namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    
    /// <summary>
    /// Result for a StartIntervalWeighing request. In case of failure, the primary error code may be
    /// 
    /// - WeighingFailure (general processing error)
    /// - WeighingTimeout (start detection condition not met within timeout)
    /// </summary>
    public class StartIntervalWeighingAnswer: ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TareType TareType
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightMeasurementValue TareWeight
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcDateTime TareTimestamp
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            StartIntervalWeighingAnswer typedObject =  obj as StartIntervalWeighingAnswer;
            if (typedObject == null)
            {
                return false;
            }
            
            return object.ReferenceEquals(this, obj) || Equals(typedObject);
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(StartIntervalWeighingAnswer typedObject)
        {
            if (typedObject == null ) return false;
            
            if ( this.TareType != typedObject.TareType ) return false;
            if (!EqualsHelper.Equals(this.TareWeight, typedObject.TareWeight)) return false;
            if (!EqualsHelper.Equals(this.TareTimestamp, typedObject.TareTimestamp)) return false;
            
            return true;
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + this.TareType.GetHashCode();
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.TareWeight);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.TareTimestamp);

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
            writer.Write( this.TareType );
            writer.Write( this.TareWeight );
            writer.Write( this.TareTimestamp );
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData( SerializerReader reader )
        {
            this.TareType = reader.ReadEnum<TareType>();
            this.TareWeight = reader.Read<WeightMeasurementValue>();
            this.TareTimestamp = reader.Read<RpcDateTime>();
        }
    }
}
