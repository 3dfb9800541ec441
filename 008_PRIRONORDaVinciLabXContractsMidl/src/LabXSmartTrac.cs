namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
  using PRIRONOR.Spectra.MtRpc.Serializer;
  using System;

  /// <summary>
  /// PRIRONOR LabX SmartTrac
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
  public class LabXSmartTrac : ICustomSerializable
  {
    /// <summary>
    /// Gets or sets the TargetUnit
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public MassUnit TargetUnit { get; set; }

    /// <summary>
    /// Gets or sets the TargetValue
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public RpcDecimal TargetValue { get; set; }

    /// <summary>
    /// Gets or sets the LowerToleranceUnit
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public MassUnit LowerToleranceUnit { get; set; }

    /// <summary>
    /// Gets or sets the LowerTolerance
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public RpcDecimal LowerTolerance { get; set; }

    /// <summary>
    /// Gets or sets the UpperToleranceUnit
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public MassUnit UpperToleranceUnit { get; set; }

    /// <summary>
    /// Gets or sets the UpperTolerance
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public RpcDecimal UpperTolerance { get; set; }

    /// <summary>
    /// Gets or sets the IsEnabled
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public bool IsEnabled { get; set; }

    /// <summary>
    /// Determines if two objects are equal
    /// </summary>
    /// <param name="obj">other object</param>
    /// <returns>true if objects are equal, otherwise false</returns>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
      var typedObject = obj as LabXSmartTrac;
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

    /// <summary>
    /// Determines if two objects are equal
    /// </summary>
    /// <param name="typedObject">other object</param>
    /// <returns>true if objects are equal, otherwise false</returns>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    protected bool Equals(LabXSmartTrac typedObject)
    {
      if (typedObject == null)
      {
        return false;
      }

      if (TargetUnit != typedObject.TargetUnit)
      {
        return false;
      }

      if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TargetValue, typedObject.TargetValue))
      {
        return false;
      }

      if (LowerToleranceUnit != typedObject.LowerToleranceUnit)
      {
        return false;
      }

      if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(LowerTolerance, typedObject.LowerTolerance))
      {
        return false;
      }

      if (UpperToleranceUnit != typedObject.UpperToleranceUnit)
      {
        return false;
      }

      if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(UpperTolerance, typedObject.UpperTolerance))
      {
        return false;
      }

      if (IsEnabled != typedObject.IsEnabled)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>
    /// integral value for hash tables
    /// </returns>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override int GetHashCode()
    {
      int hash = 17;
      hash = hash * 23 + TargetUnit.GetHashCode();
      hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TargetValue);
      hash = hash * 23 + LowerToleranceUnit.GetHashCode();
      hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(LowerTolerance);
      hash = hash * 23 + UpperToleranceUnit.GetHashCode();
      hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(UpperTolerance);
      hash = hash * 23 + IsEnabled.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Gets the hierarchy id.
    /// </summary>
    /// <value>
    /// The hierarchy id.
    /// </value>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual byte HierarchyId
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Serializes the object
    /// </summary>
    /// <param name="writer">serializer</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void GetObjectData(SerializerWriter writer)
    {
      writer.Write(TargetUnit);
      writer.Write(TargetValue);
      writer.Write(LowerToleranceUnit);
      writer.Write(LowerTolerance);
      writer.Write(UpperToleranceUnit);
      writer.Write(UpperTolerance);
      writer.Write(IsEnabled);
    }

    /// <summary>
    /// Deserializes the object
    /// </summary>
    /// <param name="reader">deserializer</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public virtual void SetObjectData(SerializerReader reader)
    {
      TargetUnit = reader.ReadEnum<MassUnit>();
      TargetValue = reader.Read<RpcDecimal>();
      LowerToleranceUnit = reader.ReadEnum<MassUnit>();
      LowerTolerance = reader.Read<RpcDecimal>();
      UpperToleranceUnit = reader.ReadEnum<MassUnit>();
      UpperTolerance = reader.Read<RpcDecimal>();
      IsEnabled = reader.ReadBool();
    }
  }
}
