using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  /// <summary>
  /// The type of the routine test.
  /// </summary>
  [MultilineDescription ("The type of the routine test.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum RoutineTestType
  {
    /// <summary>
    /// The sensitivity test.
    /// </summary>
    [MultilineDescription ("The sensitivity test.")]
    Sensitivity = 0,

    /// <summary>
    /// The repeatability test.
    /// </summary>
    [MultilineDescription ("The repeatability test.")]
    Repeatability = 1,

    /// <summary>
    /// The eccentricity test.
    /// </summary>
    [MultilineDescription ("The eccentricity test.")]
    Eccentricity = 2,

    /// <summary>
    /// The linearity test.
    /// </summary>
    [MultilineDescription ("The linearity test.")]
    Linearity = 3,

    [XmlIgnore] AbsoluteLinearityTest = Linearity,

    [MultilineDescription("Loadcell replacement test.")]
    LoadcellReplacementTest = 5,
  }
}
