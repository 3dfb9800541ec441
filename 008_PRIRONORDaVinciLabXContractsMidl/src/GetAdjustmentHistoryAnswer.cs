using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;


namespace PRIRONOR.DaVinci.LabXContracts.Midl;

public class GetAdjustmentHistoryAnswer : ICustomSerializable
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public AdjustmentHistoryEntry[] AdjustmentHistory
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public int ListIndex
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Boolean IsLast
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        var typedObject = obj as GetAdjustmentHistoryAnswer;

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
    protected bool Equals(GetAdjustmentHistoryAnswer typedObject)
    {

        if (typedObject == null) 
        {
            return false; 
        }
        if (!EqualsHelper.Equals<AdjustmentHistoryEntry>(AdjustmentHistory, typedObject.AdjustmentHistory))
        {
            return false;
        }
        if (ListIndex != typedObject.ListIndex)
        {
            return false;
        }
        if (IsLast != typedObject.IsLast)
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
             
             hash = hash * 23 + HashCodeHelper.GetHashCode(AdjustmentHistory);
             hash = hash * 23 + ListIndex.GetHashCode();
             hash = hash * 23 + IsLast.GetHashCode();
             
            return hash;
        }
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual byte HierarchyId => 0;
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(SerializerWriter writer)
    {
        
        writer.Write(AdjustmentHistory, 0xFF);
        writer.Write(ListIndex);
        writer.Write(IsLast);
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
        
        AdjustmentHistory = reader.ReadArray<AdjustmentHistoryEntry>();
        ListIndex = reader.ReadInt32();
        IsLast = reader.ReadBool();
    }
}
