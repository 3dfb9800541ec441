namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class DosingCompletedNotification : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        #region Properties

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DosingResultState ResultState { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DosingStaticDetectData TareStaticDetectData { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.WeighingResult WeightResultState { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurement WeightMeasurement { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DosingHeadData DosingHeadBeforeDosing { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DosingHeadData DosingHeadAfterDosing { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime DosingStartTime { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int DosingDurationInMilliSeconds { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int SampleChangerPosition { get; set; }
        #endregion

        #region object members
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            DosingCompletedNotification typedObject = obj as DosingCompletedNotification;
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
        protected bool Equals(DosingCompletedNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.ResultState != typedObject.ResultState)
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.TareStaticDetectData, typedObject.TareStaticDetectData))
            {
                return false;
            }
            if (this.WeightResultState != typedObject.WeightResultState)
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.WeightMeasurement, typedObject.WeightMeasurement))
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.DosingHeadBeforeDosing, typedObject.DosingHeadBeforeDosing))
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.DosingHeadAfterDosing, typedObject.DosingHeadAfterDosing))
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.DosingStartTime, typedObject.DosingStartTime))
            {
                return false;
            }
            if (this.DosingDurationInMilliSeconds != typedObject.DosingDurationInMilliSeconds)
            {
                return false;
            }
            if (this.SampleChangerPosition != typedObject.SampleChangerPosition)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashCode = 17;
            hashCode = hashCode * 23 + this.ResultState.GetHashCode();
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TareStaticDetectData);
            hashCode = hashCode * 23 + this.WeightResultState.GetHashCode();
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.WeightMeasurement);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.DosingHeadBeforeDosing);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.DosingHeadAfterDosing);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.DosingStartTime);
            hashCode = hashCode * 23 + this.DosingDurationInMilliSeconds.GetHashCode();
            hashCode = hashCode * 23 + this.SampleChangerPosition.GetHashCode();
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
            writer.Write(this.ResultState);
            writer.Write(this.TareStaticDetectData);
            writer.Write(this.WeightResultState);
            writer.Write(this.WeightMeasurement);
            writer.Write(this.DosingHeadBeforeDosing);
            writer.Write(this.DosingHeadAfterDosing);
            writer.Write(this.DosingStartTime);
            writer.Write(this.DosingDurationInMilliSeconds);
            writer.Write(this.SampleChangerPosition);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        virtual public void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.ResultState = reader.ReadEnum<DosingResultState>();
            this.TareStaticDetectData = reader.Read<DosingStaticDetectData>();
            this.WeightResultState = reader.ReadEnum<WeighingResult>();
            this.WeightMeasurement = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurement>();
            this.DosingHeadBeforeDosing = reader.Read<DosingHeadData>();
            this.DosingHeadAfterDosing = reader.Read<DosingHeadData>();
            this.DosingStartTime = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
            this.DosingDurationInMilliSeconds = reader.ReadInt32();
            this.SampleChangerPosition = reader.ReadInt32();
        }

        #endregion
    }
}
