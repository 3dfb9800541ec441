namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Defines the result of detect weight processes.
  /// </summary>
  public enum DetectWeightResult
  {
    /// <summary>
    /// Detect success
    /// </summary>
    Ok,

    /// <summary>
    /// Error while detect weight process.
    /// </summary>
    Error,

    /// <summary>
    /// Detect cancelled
    /// </summary>
    Canceled,

    /// <summary>
    /// Balance overloaded
    /// </summary>
    Overload,

    /// <summary>
    /// Balance underloaded
    /// </summary>
    Underload,

    /// <summary>
    /// No result
    /// </summary>
    Undefined,
  }
}
