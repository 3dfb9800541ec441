using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

//// ReSharper disable once CheckNamespace
//// This file cannot be moved to another folder according to regular C# folder structure
//// rules because of C++ compatibility requirements where files are included with relative paths, AND
//// this file cannot have its namespace changed because of MtRpc namespace considerations.  As such,
//// it will have to live with namespaces and folders not corresponding.
namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated
{
    public class TagReadData : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public CommandState CommandState { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] TagData { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 RequestId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            var typedObject = obj as TagReadData;
            if (typedObject == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected Boolean Equals(TagReadData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (Driver != typedObject.Driver)
            {
                return false;
            }
            if (CommandState != typedObject.CommandState)
            {
                return false;
            }
            if (!EqualsHelper.Equals<byte>(TagData, typedObject.TagData))
            {
                return false;
            }
            if (RequestId != typedObject.RequestId)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            var hashCode = 17;
            hashCode = hashCode * 23 + Driver.GetHashCode();
            hashCode = hashCode * 23 + CommandState.GetHashCode();
            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode<byte>(TagData);
            hashCode = hashCode * 23 + RequestId.GetHashCode();
            return hashCode;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Driver);
            writer.Write(CommandState);
            writer.Write(TagData, 128);
            writer.Write(RequestId);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Driver = reader.ReadUInt8();
            CommandState = reader.ReadEnum<CommandState>();
            TagData = reader.ReadArrayUInt8();
            RequestId = reader.ReadUInt16();
        }
    }
}
