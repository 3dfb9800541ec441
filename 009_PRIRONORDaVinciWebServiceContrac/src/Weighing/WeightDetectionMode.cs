using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
  /// <summary>
  /// The weight detection modes.
  /// </summary>
  [MultilineDescription ("The weight detection modes.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum WeightDetectionMode
  {
    /// <summary>
    /// On any delta.
    /// </summary>
    [MultilineDescription("On any delta.")]
    AnyDelta = 0,

    /// <summary>
    /// On negative delta.
    /// </summary>
    [MultilineDescription("On negative delta.")]
    NegativeDelta = 1,

    /// <summary>
    /// On positive delta.
    /// </summary>
    [MultilineDescription("On positive delta.")]
    PositiveDelta = 2,

    /// <summary>
    /// On any transition.
    /// </summary>
    [MultilineDescription("On any transition.")]
    AnyTransition = 3,

    /// <summary>
    /// On negative transition.
    /// </summary>
    [MultilineDescription("On negative transition.")]
    NegativeTransition = 4,

    /// <summary>
    /// On positive transition.
    /// </summary>
    [MultilineDescription("On positive transition.")]
    PositiveTransition = 5,

    /// <summary>
    /// If below or equal.
    /// </summary>
    [MultilineDescription("If below or equal.")]
    BelowOrEqual = 6,

    /// <summary>
    /// If above or equal.
    /// </summary>
    [MultilineDescription("If above or equal.")]
    AboveOrEqual = 7
  }
}
