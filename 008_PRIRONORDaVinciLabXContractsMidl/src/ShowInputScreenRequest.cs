namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.BaseFramework;

// PLEASE DO NOT EDIT - GENERATED _FILE
[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public class ShowInputScreenRequest : ShowMessageScreenRequest
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabXPropertyEditor InputItems { get; set; }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        ShowInputScreenRequest typedObject = obj as ShowInputScreenRequest;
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
    protected bool Equals(ShowInputScreenRequest typedObject)
    {
        if (typedObject == null)
        {
            return false;
        }

        if (!base.Equals(typedObject))
        {
            return false;
        }

        if (!EqualsHelper.Equals(InputItems, typedObject.InputItems))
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
        hash = hash * 23 + HashCodeHelper.GetHashCode(InputItems);
        
        return hash;
    }
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override byte HierarchyId
    {
        get { return 7; }
    }
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override void GetObjectData(SerializerWriter writer)
    {
        base.GetObjectData(writer);
        writer.Write(InputItems);
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override void SetObjectData(SerializerReader reader)
    {
        base.SetObjectData(reader);
        InputItems = reader.Read<LabXPropertyEditor>();
    }
}
}
