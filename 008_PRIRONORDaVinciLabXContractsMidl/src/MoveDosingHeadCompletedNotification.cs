namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class MoveDosingHeadCompletedNotification : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        #region Properties

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MoveDosingHeadResultState ResultState { get; set; }
        #endregion

        #region object members
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            MoveDosingHeadCompletedNotification typedObject = obj as MoveDosingHeadCompletedNotification;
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
        protected bool Equals(MoveDosingHeadCompletedNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.ResultState != typedObject.ResultState)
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
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        virtual public void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.ResultState = reader.ReadEnum<MoveDosingHeadResultState>();
        }

        #endregion
    }
}
