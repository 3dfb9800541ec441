namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class DosingStaticDetectData : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        #region Properties

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.EsdEnvironmentSetting StaticDetectEnvironmentSetting { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.StaticDetectStatus StaticDetectStatus { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurementValue WeighingError { get; set; }
        #endregion

        #region object members
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            DosingStaticDetectData typedObject = obj as DosingStaticDetectData;
            if (typedObject == null)
            {
                return false;
            }

            if (System.Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DosingStaticDetectData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.StaticDetectEnvironmentSetting != typedObject.StaticDetectEnvironmentSetting)
            {
                return false;
            }
            if (this.StaticDetectStatus != typedObject.StaticDetectStatus)
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.WeighingError, typedObject.WeighingError))
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashCode = 17;
            hashCode = hashCode * 23 + this.StaticDetectEnvironmentSetting.GetHashCode();
            hashCode = hashCode * 23 + this.StaticDetectStatus.GetHashCode();
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.WeighingError);
            return hashCode;
        }

        #endregion
        #region ICustomSerializable members
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        virtual public byte HierarchyId
        {
            get
            {
                return (byte)'\0';
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        virtual public void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.StaticDetectEnvironmentSetting);
            writer.Write(this.StaticDetectStatus);
            writer.Write(this.WeighingError);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        virtual public void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.StaticDetectEnvironmentSetting = reader.ReadEnum<EsdEnvironmentSetting>();
            this.StaticDetectStatus = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.StaticDetectStatus>();
            this.WeighingError = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurementValue>();
        }

        #endregion
    }
}
