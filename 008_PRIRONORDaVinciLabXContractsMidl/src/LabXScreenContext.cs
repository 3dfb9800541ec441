namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.BaseFramework;

// PLEASE DO NOT EDIT - GENERATED _FILE
[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public class LabXScreenContext : ICustomSerializable
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabXStyledButton[] BottomButtons { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public StatusBar StatusBar { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabXScreenTitleInfo TitleInfo { get; set; }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        LabXScreenContext typedObject = obj as LabXScreenContext;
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
    protected bool Equals(LabXScreenContext typedObject)
    {
        if (typedObject == null)
        {
            return false;
        }

        if (!EqualsHelper.Equals(BottomButtons, typedObject.BottomButtons))
        {
            return false;
        }
        
        if (!EqualsHelper.Equals(StatusBar, typedObject.StatusBar))
        {
            return false;
        }
        
        if (!EqualsHelper.Equals(TitleInfo, typedObject.TitleInfo))
        {
            return false;
        }
        
        return true;
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + HashCodeHelper.GetHashCode(BottomButtons);
        hash = hash * 23 + HashCodeHelper.GetHashCode(StatusBar);
        hash = hash * 23 + HashCodeHelper.GetHashCode(TitleInfo);
        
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
        writer.Write<LabXStyledButton>(BottomButtons, 20);
        writer.Write(StatusBar);
        writer.Write(TitleInfo);
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
        BottomButtons = reader.ReadArray<LabXStyledButton>();
        StatusBar = reader.Read<StatusBar>();
        TitleInfo = reader.Read<LabXScreenTitleInfo>();
    }
}
}
