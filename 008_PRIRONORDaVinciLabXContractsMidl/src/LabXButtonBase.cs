namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.BaseFramework;

// PLEASE DO NOT EDIT - GENERATED _FILE
[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public class LabXButtonBase : ICustomSerializable
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public string Label { get; set; }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public ButtonState State { get; set; }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        LabXButtonBase typedObject = obj as LabXButtonBase;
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
    protected bool Equals(LabXButtonBase typedObject)
    {
        if (typedObject == null)
        {
            return false;
        }

        if (!EqualsHelper.Equals(Label, typedObject.Label))
        {
            return false;
        }
        
        if (!State.Equals(typedObject.State))
        {
            return false;
        }
        
        return true;
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + HashCodeHelper.GetHashCode(Label);
        hash = hash * 23 + State.GetHashCode();
        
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
        writer.Write(Label, 1024);
        writer.Write(State);
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
        Label = reader.ReadString();
        State = reader.ReadEnum<ButtonState>();
    }
}
}
