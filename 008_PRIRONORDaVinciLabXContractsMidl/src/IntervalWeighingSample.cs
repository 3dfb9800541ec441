namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    
    /// <summary>
    /// Contains the weight (with scale byte) of an ongoing StartIntervalWeighingRequest
    /// </summary>
    public class IntervalWeighingSample: ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MassValue NetWeight
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcDecimal Resolution
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightState WeightState
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Int32 SampleNumber
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            IntervalWeighingSample typedObject =  obj as IntervalWeighingSample;
            if (typedObject == null)
            {
                return false;
            }
            
            return object.ReferenceEquals(this, obj) || Equals(typedObject);
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(IntervalWeighingSample typedObject)
        {
            if (typedObject == null ) return false;
            
            if (!EqualsHelper.Equals(this.NetWeight, typedObject.NetWeight)) return false;
            if (!EqualsHelper.Equals(this.Resolution, typedObject.Resolution)) return false;
            if ( this.WeightState != typedObject.WeightState ) return false;
            if ( this.SampleNumber != typedObject.SampleNumber ) return false;
            
            return true;
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.NetWeight);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Resolution);
                hash = hash * 23 + this.WeightState.GetHashCode();
                hash = hash * 23 + this.SampleNumber.GetHashCode();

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
            writer.Write( this.NetWeight );
            writer.Write( this.Resolution );
            writer.Write( this.WeightState );
            writer.Write( this.SampleNumber );
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData( SerializerReader reader )
        {
            this.NetWeight = reader.Read<MassValue>();
            this.Resolution = reader.Read<RpcDecimal>();
            this.WeightState = reader.ReadEnum<WeightState>();
            this.SampleNumber = reader.ReadInt32();
        }
    }
}
