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
    public class TagInfo : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] UID { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String TypeName { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt32 Size { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TagConnState TagConnState { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            var typedObject = obj as TagInfo;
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
        protected Boolean Equals(TagInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (Driver != typedObject.Driver)
            {
                return false;
            }
            if (!EqualsHelper.Equals<byte>(UID, typedObject.UID))
            {
                return false;
            }
            if (!EqualsHelper.Equals(TypeName, typedObject.TypeName))
            {
                return false;
            }
            if (Size != typedObject.Size)
            {
                return false;
            }
            if (TagConnState != typedObject.TagConnState)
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
            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(UID);
            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(TypeName);
            hashCode = hashCode * 23 + Size.GetHashCode();
            hashCode = hashCode * 23 + TagConnState.GetHashCode();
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
            writer.Write(UID, 10);
            writer.Write(TypeName, 40);
            writer.Write(Size);
            writer.Write(TagConnState);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Driver = reader.ReadUInt8();
            UID = reader.ReadArrayUInt8();
            TypeName = reader.ReadString();
            Size = reader.ReadUInt32();
            TagConnState = reader.ReadEnum<TagConnState>();
        }
    }
}
