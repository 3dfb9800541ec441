using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
  /// <summary>
  /// The weighing capture modes.
  /// </summary>
  [MultilineDescription ("The weighing capture modes.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE, TypeName = "WeighingCaptureMode", IncludeInSchema = true)]
  public enum WeighingCaptureMode
  {
    /// <summary>
    /// Captures the stable weight.
    /// </summary>
    [MultilineDescription ("Captures the stable weight.")]
    Stable = 0,
    /// <summary>
    /// Captures the weight immediately.
    /// </summary>
    [MultilineDescription ("Captures the weight immediately.")]
    Immediate = 1,
    /// <summary>
    /// Captures the weight during a time interval.
    /// </summary>
    [MultilineDescription ("Captures the weight during a time interval.")]
    TimeInterval = 2,
    /// <summary>
    /// Captures the weight after a change.
    /// </summary>
    [MultilineDescription ("Captures the weight after a change.")]
    WeightChange = 3,

    [MultilineDescription("Standard capture.")]
    Standard = Immediate,
  }
}
