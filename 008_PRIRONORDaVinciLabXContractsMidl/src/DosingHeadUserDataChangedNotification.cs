namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class DosingHeadUserDataChangedNotification : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        #region Properties

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DosingHeadChangeSource ChangeSource { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DosingHeadData BeforeHeadData { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DosingHeadData AfterHeadData { get; set; }
        #endregion

        #region object members
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            DosingHeadUserDataChangedNotification typedObject = obj as DosingHeadUserDataChangedNotification;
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
        protected bool Equals(DosingHeadUserDataChangedNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.ChangeSource != typedObject.ChangeSource)
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.BeforeHeadData, typedObject.BeforeHeadData))
            {
                return false;
            }
            if (false == PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.AfterHeadData, typedObject.AfterHeadData))
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashCode = 17;
            hashCode = hashCode * 23 + this.ChangeSource.GetHashCode();
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.BeforeHeadData);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.AfterHeadData);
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
            writer.Write(this.ChangeSource);
            writer.Write(this.BeforeHeadData);
            writer.Write(this.AfterHeadData);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        virtual public void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.ChangeSource = reader.ReadEnum<DosingHeadChangeSource>();
            this.BeforeHeadData = reader.Read<DosingHeadData>();
            this.AfterHeadData = reader.Read<DosingHeadData>();
        }

        #endregion
    }
}
