namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.BaseFramework;

// PLEASE DO NOT EDIT - GENERATED _FILE
[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public class LabXContainerScreenListButton : LabXContainerScreenSelectionButton
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public string Label2 { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabelApearance LabelAppearance { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabelApearance Label2Appearance { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public ScreenColor StateAppearance { get; set; }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        LabXContainerScreenListButton typedObject = obj as LabXContainerScreenListButton;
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
    protected bool Equals(LabXContainerScreenListButton typedObject)
    {
        if (typedObject == null)
        {
            return false;
        }

        if (!base.Equals(typedObject))
        {
            return false;
        }

        if (!EqualsHelper.Equals(Label2, typedObject.Label2))
        {
            return false;
        }
        
        if (!LabelAppearance.Equals(typedObject.LabelAppearance))
        {
            return false;
        }
        
        if (!Label2Appearance.Equals(typedObject.Label2Appearance))
        {
            return false;
        }
        
        if (!StateAppearance.Equals(typedObject.StateAppearance))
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
        hash = hash * 23 + HashCodeHelper.GetHashCode(Label2);
        hash = hash * 23 + LabelAppearance.GetHashCode();
        hash = hash * 23 + Label2Appearance.GetHashCode();
        hash = hash * 23 + StateAppearance.GetHashCode();
        
        return hash;
    }
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override byte HierarchyId
    {
        get { return 13; }
    }
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override void GetObjectData(SerializerWriter writer)
    {
        base.GetObjectData(writer);
        writer.Write(Label2, 1024);
        writer.Write(LabelAppearance);
        writer.Write(Label2Appearance);
        writer.Write(StateAppearance);
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override void SetObjectData(SerializerReader reader)
    {
        base.SetObjectData(reader);
        Label2 = reader.ReadString();
        LabelAppearance = reader.ReadEnum<LabelApearance>();
        Label2Appearance = reader.ReadEnum<LabelApearance>();
        StateAppearance = reader.ReadEnum<ScreenColor>();
    }
}
}
