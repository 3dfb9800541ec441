namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Describes MinWeighTestHeadData: the dosing head used as test weight of a minimum weight test.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class MinWeighTestHeadData : ICustomSerializable
    {
        /// <summary>
        /// Type of the dosing head.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string HeadType { get; set; }

        /// <summary>
        /// RFID tag UID of the dosing head.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] HeadId { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            var typedObject = obj as MinWeighTestHeadData;
            return typedObject != null
                && EqualsHelper.Equals(this.HeadType, typedObject.HeadType)
                && EqualsHelper.Equals<byte>(this.HeadId, typedObject.HeadId);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            int hash = 17;
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.HeadType);
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.HeadId);
            return hash;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.HeadType, 1024);
            writer.Write(this.HeadId, 10);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.HeadType = reader.ReadString();
            this.HeadId = reader.ReadArrayUInt8();
        }
    }
}
