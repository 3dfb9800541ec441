using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  /// <summary>
  /// The value release mode.
  /// </summary>
  [MultilineDescription ("The value release mode.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum ValueReleaseMode
  {
    /// <summary>
    /// Very reliable mode.
    /// </summary>
    [MultilineDescription ("Very reliable mode.")]
    VeryReliable = 0,

    /// <summary>
    /// Reliable mode.
    /// </summary>
    [MultilineDescription ("Reliable mode.")]
    Reliable = 1,

    /// <summary>
    /// Reliable and fast mode.
    /// </summary>
    [MultilineDescription ("Reliable and fast mode.")]
    ReliableAndFast = 2,

    /// <summary>
    /// Fast mode.
    /// </summary>
    [MultilineDescription ("Fast mode.")]
    Fast = 3,

    /// <summary>
    /// Very fast mode.
    /// </summary>
    [MultilineDescription ("Very fast mode.")]
    VeryFast = 4
  }
}
