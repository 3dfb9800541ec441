namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Defines the reference stream for detect weight processes.
  /// </summary>
  public enum DetectWeightReferenceStream
  {
    /// <summary>
    /// Display weight.
    /// </summary>
    DisplayWeight,

    /// <summary>
    /// Gram weight.
    /// </summary>
    GramWeight,
  }
}
