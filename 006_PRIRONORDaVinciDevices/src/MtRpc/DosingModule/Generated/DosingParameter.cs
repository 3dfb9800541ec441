using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
public class DosingParameter : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public UInt16 Index { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Single Value { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public String Name { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override Boolean Equals(Object obj)
    {
        var computedObject = obj as DosingParameter;

        if (computedObject == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return Equals(computedObject);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    protected Boolean Equals(DosingParameter typedObject)
    {
        if (typedObject == null)
        {
            return false;
        }

        if (this.Index != typedObject.Index)
        {
            return false;
        }

        if (this.Value != typedObject.Value)
        {
            return false;
        }

        if (!EqualsHelper.Equals(this.Name, typedObject.Name))
        {
            return false;
        }

        return true;
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override Int32 GetHashCode()
    {
        var hashCode = 17;
        hashCode = hashCode * 23 + this.Index.GetHashCode();
        hashCode = hashCode * 23 + this.Value.GetHashCode();
        hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(this.Name);
        return hashCode;
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual Byte HierarchyId
    {
        get
        {
            return 0;
        }
    }

	[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
    {
        writer.Write(this.Index);
        writer.Write(this.Value);
        writer.Write(this.Name, 30);
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
    {
        this.Index = reader.ReadUInt16();
        this.Value = reader.ReadFloat32();
        this.Name = reader.ReadString();
    }
}
}
