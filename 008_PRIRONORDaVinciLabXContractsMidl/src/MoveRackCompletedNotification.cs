namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class MoveRackCompletedNotification : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        #region Properties

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int AbsolutePosition { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MoveRackResultState ResultState { get; set; }
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsSampleAvailable { get; set; }
        #endregion

        #region object members
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            MoveRackCompletedNotification typedObject = obj as MoveRackCompletedNotification;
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
        protected bool Equals(MoveRackCompletedNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.AbsolutePosition != typedObject.AbsolutePosition)
            {
                return false;
            }
            if (this.ResultState != typedObject.ResultState)
            {
                return false;
            }
            if (this.IsSampleAvailable != typedObject.IsSampleAvailable)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashCode = 17;
            hashCode = hashCode * 23 + this.AbsolutePosition.GetHashCode();
            hashCode = hashCode * 23 + this.ResultState.GetHashCode();
            hashCode = hashCode * 23 + this.IsSampleAvailable.GetHashCode();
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
            writer.Write(this.AbsolutePosition);
            writer.Write(this.ResultState);
            writer.Write(this.IsSampleAvailable);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        virtual public void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.AbsolutePosition = reader.ReadInt32();
            this.ResultState = reader.ReadEnum<MoveRackResultState>();
            this.IsSampleAvailable = reader.ReadBool();
        }

        #endregion
    }
}
