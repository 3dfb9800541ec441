using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;


namespace PRIRONOR.DaVinci.LabXContracts.Midl;

public class MonitoringSettings : ICustomSerializable
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public RpcGuid VersionId
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LevellingWarningModeEnum LevellingWarningMode
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Boolean ServiceReminderActive
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int32 ServiceAdvanceNoticeDays
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Boolean CalibrationReminderActive
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int32 CalibrationAdvanceNoticeDays
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Boolean BlocksWhenCalibrationExpires
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int32 DaysBeforeBlocking
    {
        get;
        set;
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
        var typedObject = obj as MonitoringSettings;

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
    protected bool Equals(MonitoringSettings typedObject)
    {

        if (typedObject == null) 
        {
            return false; 
        }
        if (!EqualsHelper.Equals(VersionId, typedObject.VersionId))
        {
            return false;
        }
        if (LevellingWarningMode != typedObject.LevellingWarningMode)
        {
            return false;
        }
        if (ServiceReminderActive != typedObject.ServiceReminderActive)
        {
            return false;
        }
        if (ServiceAdvanceNoticeDays != typedObject.ServiceAdvanceNoticeDays)
        {
            return false;
        }
        if (CalibrationReminderActive != typedObject.CalibrationReminderActive)
        {
            return false;
        }
        if (CalibrationAdvanceNoticeDays != typedObject.CalibrationAdvanceNoticeDays)
        {
            return false;
        }
        if (BlocksWhenCalibrationExpires != typedObject.BlocksWhenCalibrationExpires)
        {
            return false;
        }
        if (DaysBeforeBlocking != typedObject.DaysBeforeBlocking)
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
             
             hash = hash * 23 + HashCodeHelper.GetHashCode(VersionId);
             hash = hash * 23 + LevellingWarningMode.GetHashCode();
             hash = hash * 23 + ServiceReminderActive.GetHashCode();
             hash = hash * 23 + ServiceAdvanceNoticeDays.GetHashCode();
             hash = hash * 23 + CalibrationReminderActive.GetHashCode();
             hash = hash * 23 + CalibrationAdvanceNoticeDays.GetHashCode();
             hash = hash * 23 + BlocksWhenCalibrationExpires.GetHashCode();
             hash = hash * 23 + DaysBeforeBlocking.GetHashCode();
             
            return hash;
        }
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual byte HierarchyId => 0;
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(SerializerWriter writer)
    {
        
        writer.Write(VersionId);
        writer.Write(LevellingWarningMode);
        writer.Write(ServiceReminderActive);
        writer.Write(ServiceAdvanceNoticeDays);
        writer.Write(CalibrationReminderActive);
        writer.Write(CalibrationAdvanceNoticeDays);
        writer.Write(BlocksWhenCalibrationExpires);
        writer.Write(DaysBeforeBlocking);
    }
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
        
        VersionId = reader.Read<RpcGuid>();
        LevellingWarningMode = reader.ReadEnum<LevellingWarningModeEnum>();
        ServiceReminderActive = reader.ReadBool();
        ServiceAdvanceNoticeDays = reader.ReadInt32();
        CalibrationReminderActive = reader.ReadBool();
        CalibrationAdvanceNoticeDays = reader.ReadInt32();
        BlocksWhenCalibrationExpires = reader.ReadBool();
        DaysBeforeBlocking = reader.ReadInt32();
    }
}
