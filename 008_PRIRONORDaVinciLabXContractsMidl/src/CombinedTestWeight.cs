namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
  using PRIRONOR.Spectra.MtRpc;
  using PRIRONOR.Spectra.MtRpc.Serializer;

  /// <summary>
  /// PRIRONOR DaVinci LabX Combined Test Weight specification
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
  public class CombinedTestWeight : TestWeightBase, ICustomSerializable
  {
    /// <summary>
    /// Gets or sets the TestWeights
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public IndividualTestWeight[] TestWeights { get; set; }

    /// <summary>
    /// Determines if two objects are equal
    /// </summary>
    /// <param name="obj">other object</param>
    /// <returns>true if objects are equal, otherwise false</returns>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override bool Equals(object obj)
    {
      var typedObject = obj as CombinedTestWeight;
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
    protected bool Equals(CombinedTestWeight typedObject)
    {
      if (typedObject == null)
      {
        return false;
      }

      if (!base.Equals(typedObject))
      {
        return false;
      }

      if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TestWeights, typedObject.TestWeights))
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
      hash = hash * 23 + base.GetHashCode();
      hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TestWeights);
      return hash;
    }

    /// <summary>
    /// Gets the hierarchy id.
    /// </summary>
    /// <value>
    /// The hierarchy id.
    /// </value>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override byte HierarchyId
    {
      get
      {
        return 2;
      }
    }

      /// <summary>
      /// Serializes the object
      /// </summary>
      /// <param name="writer">serializer</param>
      [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override void GetObjectData(SerializerWriter writer)
    {
      base.GetObjectData(writer);
      writer.Write(TestWeights, 255);
    }

    /// <summary>
    /// Deserializes the object
    /// </summary>
    /// <param name="reader">deserializer</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public override void SetObjectData(SerializerReader reader)
    {
      base.SetObjectData(reader);
      TestWeights = reader.ReadArray<IndividualTestWeight>();
    }
  }
}
