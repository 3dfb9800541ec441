using System;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;


namespace PRIRONOR.DaVinci.LabXContracts.Midl;

public class ProposedStatusLightChangedNotification : ICustomSerializable
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public StatusLightColor Color
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Boolean IsBlinking
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        var typedObject = obj as ProposedStatusLightChangedNotification;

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
    protected bool Equals(ProposedStatusLightChangedNotification typedObject)
    {

        if (typedObject == null) 
        {
            return false; 
        }
        if (Color != typedObject.Color)
        {
            return false;
        }
        if (IsBlinking != typedObject.IsBlinking)
        {
            return false;
        }

        return true;
        
        
        
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override int GetHashCode()
    {
        unchecked // Overflow is fine, just wrap
        {
            int hash = 17;
             
             hash = hash * 23 + Color.GetHashCode();
             hash = hash * 23 + IsBlinking.GetHashCode();
             
            return hash;
        }
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual byte HierarchyId => 0;
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(SerializerWriter writer)
    {
        
        writer.Write(Color);
        writer.Write(IsBlinking);
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
        
        Color = reader.ReadEnum<StatusLightColor>();
        IsBlinking = reader.ReadBool();
    }
}
