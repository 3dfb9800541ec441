using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;


namespace PRIRONOR.DaVinci.LabXContracts.Midl;

public class ReadAdjustmentDefinitionReply : ICustomSerializable
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public AdjustmentDefinition AdjustmentDefinition
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        var typedObject = obj as ReadAdjustmentDefinitionReply;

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
    protected bool Equals(ReadAdjustmentDefinitionReply typedObject)
    {

        if (typedObject == null) 
        {
            return false; 
        }
        if (!EqualsHelper.Equals(AdjustmentDefinition, typedObject.AdjustmentDefinition))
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
             
             hash = hash * 23 + HashCodeHelper.GetHashCode(AdjustmentDefinition);
             
            return hash;
        }
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual byte HierarchyId => 0;
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(SerializerWriter writer)
    {
        
        writer.Write(AdjustmentDefinition);
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
        
        AdjustmentDefinition = reader.Read<AdjustmentDefinition>();
    }
}
