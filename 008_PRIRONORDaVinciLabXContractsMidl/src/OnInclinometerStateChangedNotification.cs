using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;


namespace PRIRONOR.DaVinci.LabXContracts.Midl;

public class OnInclinometerStateChangedNotification : ICustomSerializable
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public InclinometerState State
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        var typedObject = obj as OnInclinometerStateChangedNotification;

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
    protected bool Equals(OnInclinometerStateChangedNotification typedObject)
    {

        if (typedObject == null) 
        {
            return false; 
        }
        if (State != typedObject.State)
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
             
             hash = hash * 23 + State.GetHashCode();
             
            return hash;
        }
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual byte HierarchyId => 0;
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(SerializerWriter writer)
    {
        
        writer.Write(State);
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
        
        State = reader.ReadEnum<InclinometerState>();
    }
}
