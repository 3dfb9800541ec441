using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  ///  Describes the different weight detection modes.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
  public enum WeightDetectionMode
  {
    // Detects any difference between reference weight and threshold
    AnyDelta,

    // Detects a negative difference between reference weight and threshold 
    NegativeDelta,

    // Detects a possitive difference between reference weight and threshold 
    PositiveDelta,

    // Detects any difference based on the applicationProperties in both directions 
    AnyTransition,

    // Detects a negative difference based on the detInc and applicationProperties
    NegativeTransition,

    // Detects a possitive difference based on the detInc and applicationProperties
    PositiveTransition,

    // Detects a differnce when the weight on toploader is below or equal to the threshold 
    BelowOrEqual,

    // Detects a difference when the weight on the toploader is above or equal to the threshold
    AboveOrEqual,

    // Used when the current detection mode is not defined
    Undefined
  }
}
