namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.BaseFramework;

// PLEASE DO NOT EDIT - GENERATED _FILE
[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public class ShowWeighingScreenRequest : ShowLabXWindowRequestBase
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabXScreenContext Context { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public string[] InfoLines { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public string Instruction { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public string Comment { get; set; }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        ShowWeighingScreenRequest typedObject = obj as ShowWeighingScreenRequest;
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

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    protected bool Equals(ShowWeighingScreenRequest typedObject)
    {
        if (typedObject == null)
        {
            return false;
        }

        if (!base.Equals(typedObject))
        {
            return false;
        }

        if (!EqualsHelper.Equals(Context, typedObject.Context))
        {
            return false;
        }
        
        if (!EqualsHelper.Equals(InfoLines, typedObject.InfoLines))
        {
            return false;
        }
        
        if (!EqualsHelper.Equals(Instruction, typedObject.Instruction))
        {
            return false;
        }
        
        if (!EqualsHelper.Equals(Comment, typedObject.Comment))
        {
            return false;
        }
        
        return true;
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + base.GetHashCode();
        hash = hash * 23 + HashCodeHelper.GetHashCode(Context);
        hash = hash * 23 + HashCodeHelper.GetHashCode(InfoLines);
        hash = hash * 23 + HashCodeHelper.GetHashCode(Instruction);
        hash = hash * 23 + HashCodeHelper.GetHashCode(Comment);
        
        return hash;
    }
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override byte HierarchyId
    {
        get { return 6; }
    }
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override void GetObjectData(SerializerWriter writer)
    {
        base.GetObjectData(writer);
        writer.Write(Context);
        writer.Write(InfoLines, 1024, 20);
        writer.Write(Instruction, 4095);
        writer.Write(Comment, 4095);
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override void SetObjectData(SerializerReader reader)
    {
        base.SetObjectData(reader);
        Context = reader.Read<LabXScreenContext>();
        InfoLines = reader.ReadArrayString();
        Instruction = reader.ReadString();
        Comment = reader.ReadString();
    }
}
}
