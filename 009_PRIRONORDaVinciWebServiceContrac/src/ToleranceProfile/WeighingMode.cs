using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  /// <summary>
  /// The weighing mode.
  /// </summary>
  [MultilineDescription ("The weighing mode.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum WeighingMode
  {
    /// <summary>
    /// Dynamic weighing mode.
    /// </summary>
    [MultilineDescription ("Dynamic weighing mode.")]
    DynamicWeighing = 0,

    /// <summary>
    /// Check weighing mode.
    /// </summary>
    [MultilineDescription ("Check weighing mode.")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CheckWeighing")]
    CheckWeighing = 1,

    /// <summary>
    /// Fixed filter mode.
    /// </summary>
    [MultilineDescription ("Fixed filter mode.")]
    SensorMode = 2,

    /// <summary>
    /// Dosing mode.
    /// </summary>
    [MultilineDescription ("Dosing mode.")]
    Dosing = 3,

    /// <summary>
    /// Normal weighing mode.
    /// </summary>
    [MultilineDescription ("Normal weighing mode.")]
    Universal = 4,
  }
}
