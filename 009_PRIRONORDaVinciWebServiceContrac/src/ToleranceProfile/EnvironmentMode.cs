using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  /// <summary>
  /// The environment mode.
  /// </summary>
  [MultilineDescription ("The environment mode.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum EnvironmentMode
  {
    /// <summary>
    /// Automatic mode.
    /// </summary>
    [MultilineDescription ("Automatic mode.")]
    Automatic = 0,

    /// <summary>
    /// Very unstable mode.
    /// </summary>
    [MultilineDescription ("Very unstable mode.")]
    VeryUnstable = 1,

    /// <summary>
    /// Unstable mode.
    /// </summary>
    [MultilineDescription ("Unstable mode.")]
    Unstable = 2,

    /// <summary>
    /// Standard mode.
    /// </summary>
    [MultilineDescription ("Standard mode.")]
    Standard = 3,

    /// <summary>
    /// Stable mode.
    /// </summary>
    [MultilineDescription ("Stable mode.")]
    Stable = 4,

    /// <summary>
    /// Very stable mode.
    /// </summary>
    [MultilineDescription ("Very stable mode.")]
    VeryStable = 5
  }
}
