namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    
    /// <summary>
    /// Use StartIntervalWeighingRequest to initiate a weighing process where weight samples are sent repeatedly until the process is stopped.
    ///  A common use case is to measure the weight difference between two points in time.
    /// </summary>
    public class StartIntervalWeighingRequest: ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightDetectionParameters StartDetectionParameters
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightDetectionParameters StopDetectionParameters
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Int32 StartTimeoutInSeconds
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Int32 StartDelayInSeconds
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Int32 SampleRate
        { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            StartIntervalWeighingRequest typedObject =  obj as StartIntervalWeighingRequest;
            if (typedObject == null)
            {
                return false;
            }
            
            return object.ReferenceEquals(this, obj) || Equals(typedObject);
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(StartIntervalWeighingRequest typedObject)
        {
            if (typedObject == null ) return false;
            
            if (!EqualsHelper.Equals(this.StartDetectionParameters, typedObject.StartDetectionParameters)) return false;
            if (!EqualsHelper.Equals(this.StopDetectionParameters, typedObject.StopDetectionParameters)) return false;
            if ( this.StartTimeoutInSeconds != typedObject.StartTimeoutInSeconds ) return false;
            if ( this.StartDelayInSeconds != typedObject.StartDelayInSeconds ) return false;
            if ( this.SampleRate != typedObject.SampleRate ) return false;
            
            return true;
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.StartDetectionParameters);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.StopDetectionParameters);
                hash = hash * 23 + this.StartTimeoutInSeconds.GetHashCode();
                hash = hash * 23 + this.StartDelayInSeconds.GetHashCode();
                hash = hash * 23 + this.SampleRate.GetHashCode();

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
            writer.Write( this.StartDetectionParameters );
            writer.Write( this.StopDetectionParameters );
            writer.Write( this.StartTimeoutInSeconds );
            writer.Write( this.StartDelayInSeconds );
            writer.Write( this.SampleRate );
        }
        
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData( SerializerReader reader )
        {
            this.StartDetectionParameters = reader.Read<WeightDetectionParameters>();
            this.StopDetectionParameters = reader.Read<WeightDetectionParameters>();
            this.StartTimeoutInSeconds = reader.ReadInt32();
            this.StartDelayInSeconds = reader.ReadInt32();
            this.SampleRate = reader.ReadInt32();
        }
    }
}
