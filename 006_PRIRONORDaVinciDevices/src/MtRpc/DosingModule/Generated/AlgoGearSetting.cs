using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
public class AlgoGearSetting : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Byte GearNumber { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Single MaxAllowedDuration { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Single MinPauseAfterMaxDuration { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Single AllowedRangeForGearMinDistanceFromTarget { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Single AllowedRangeForGearMaxDistanceFromTarget { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int16 Opening { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int16 Rotation { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int16 Puller { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int16 Tapper { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int16 NextLowerGearNumber { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public Int16 NextHigherGearNumber { get; set; }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override Boolean Equals(Object obj)
    {
        var computedObject = obj as AlgoGearSetting;

        if (computedObject == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return Equals(computedObject);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    protected Boolean Equals(AlgoGearSetting typedObject)
    {
        if (typedObject == null)
        {
            return false;
        }

        if (this.GearNumber != typedObject.GearNumber)
        {
            return false;
        }

        if (this.MaxAllowedDuration != typedObject.MaxAllowedDuration)
        {
            return false;
        }

        if (this.MinPauseAfterMaxDuration != typedObject.MinPauseAfterMaxDuration)
        {
            return false;
        }

        if (this.AllowedRangeForGearMinDistanceFromTarget != typedObject.AllowedRangeForGearMinDistanceFromTarget)
        {
            return false;
        }

        if (this.AllowedRangeForGearMaxDistanceFromTarget != typedObject.AllowedRangeForGearMaxDistanceFromTarget)
        {
            return false;
        }

        if (this.Opening != typedObject.Opening)
        {
            return false;
        }

        if (this.Rotation != typedObject.Rotation)
        {
            return false;
        }

        if (this.Puller != typedObject.Puller)
        {
            return false;
        }

        if (this.Tapper != typedObject.Tapper)
        {
            return false;
        }

        if (this.NextLowerGearNumber != typedObject.NextLowerGearNumber)
        {
            return false;
        }

        if (this.NextHigherGearNumber != typedObject.NextHigherGearNumber)
        {
            return false;
        }

        return true;
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override Int32 GetHashCode()
    {
        var hashCode = 17;
        hashCode = hashCode * 23 + this.GearNumber.GetHashCode();
        hashCode = hashCode * 23 + this.MaxAllowedDuration.GetHashCode();
        hashCode = hashCode * 23 + this.MinPauseAfterMaxDuration.GetHashCode();
        hashCode = hashCode * 23 + this.AllowedRangeForGearMinDistanceFromTarget.GetHashCode();
        hashCode = hashCode * 23 + this.AllowedRangeForGearMaxDistanceFromTarget.GetHashCode();
        hashCode = hashCode * 23 + this.Opening.GetHashCode();
        hashCode = hashCode * 23 + this.Rotation.GetHashCode();
        hashCode = hashCode * 23 + this.Puller.GetHashCode();
        hashCode = hashCode * 23 + this.Tapper.GetHashCode();
        hashCode = hashCode * 23 + this.NextLowerGearNumber.GetHashCode();
        hashCode = hashCode * 23 + this.NextHigherGearNumber.GetHashCode();
        return hashCode;
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual Byte HierarchyId
    {
        get
        {
            return 0;
        }
    }

	[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
    {
        writer.Write(this.GearNumber);
        writer.Write(this.MaxAllowedDuration);
        writer.Write(this.MinPauseAfterMaxDuration);
        writer.Write(this.AllowedRangeForGearMinDistanceFromTarget);
        writer.Write(this.AllowedRangeForGearMaxDistanceFromTarget);
        writer.Write(this.Opening);
        writer.Write(this.Rotation);
        writer.Write(this.Puller);
        writer.Write(this.Tapper);
        writer.Write(this.NextLowerGearNumber);
        writer.Write(this.NextHigherGearNumber);
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
    {
        this.GearNumber = reader.ReadUInt8();
        this.MaxAllowedDuration = reader.ReadFloat32();
        this.MinPauseAfterMaxDuration = reader.ReadFloat32();
        this.AllowedRangeForGearMinDistanceFromTarget = reader.ReadFloat32();
        this.AllowedRangeForGearMaxDistanceFromTarget = reader.ReadFloat32();
        this.Opening = reader.ReadInt16();
        this.Rotation = reader.ReadInt16();
        this.Puller = reader.ReadInt16();
        this.Tapper = reader.ReadInt16();
        this.NextLowerGearNumber = reader.ReadInt16();
        this.NextHigherGearNumber = reader.ReadInt16();
    }
}
}
