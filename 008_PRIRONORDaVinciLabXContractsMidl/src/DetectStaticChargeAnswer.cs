namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    

    // DetectStaticChargeAnswer
    public class DetectStaticChargeAnswer : ICustomSerializable
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public StaticDetectStatus Status { get; set; }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightMeasurementValue WeighingError { get; set; }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public EsdEnvironmentSetting EnvironmentSetting { get; set; }
        
        #region Equals, GetHashCode
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            DetectStaticChargeAnswer typedObject = obj as DetectStaticChargeAnswer;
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
        protected bool Equals(DetectStaticChargeAnswer typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.Status != typedObject.Status)
            {
                return false;
            }
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.WeighingError, typedObject.WeighingError))
            {
                return false;
            }
            if (this.EnvironmentSetting != typedObject.EnvironmentSetting)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.Status.GetHashCode();
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.WeighingError);
            hash = hash * 23 + this.EnvironmentSetting.GetHashCode();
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
            writer.Write(this.Status);
            writer.Write(this.WeighingError);
            writer.Write(this.EnvironmentSetting);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.Status = reader.ReadEnum<StaticDetectStatus>();
            this.WeighingError = reader.Read<WeightMeasurementValue>();
            this.EnvironmentSetting = reader.ReadEnum<EsdEnvironmentSetting>();
        }
        #endregion
    }
}
