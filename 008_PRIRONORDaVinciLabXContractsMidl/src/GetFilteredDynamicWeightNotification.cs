namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    
    /// <summary>
    /// Contains the result of an asynchronous GetFilteredDynamicWeightRequest
    /// </summary>
    public class GetFilteredDynamicWeightNotification: ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightMeasurement Measurement
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeighingResult WeighingResult
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetFilteredDynamicWeightNotification typedObject =  obj as GetFilteredDynamicWeightNotification;
            if (typedObject == null)
            {
                return false;
            }
            
            return object.ReferenceEquals(this, obj) || Equals(typedObject);
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetFilteredDynamicWeightNotification typedObject)
        {
            if (typedObject == null ) return false;
            
            if (!EqualsHelper.Equals(this.Measurement, typedObject.Measurement)) return false;
            if ( this.WeighingResult != typedObject.WeighingResult ) return false;
            
            return true;
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Measurement);
                hash = hash * 23 + this.WeighingResult.GetHashCode();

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
            writer.Write( this.Measurement );
            writer.Write( this.WeighingResult );
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData( SerializerReader reader )
        {
            this.Measurement = reader.Read<WeightMeasurement>();
            this.WeighingResult = reader.ReadEnum<WeighingResult>();
        }
    }
}
