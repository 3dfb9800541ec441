using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  /// <summary>
  /// The routine test result.
  /// </summary>
  [MultilineDescription ("The routine test result.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum RoutineTestResult
  {
    /// <summary>
    /// The test outcome is not known (yet).
    /// </summary>
    [MultilineDescription ("The test outcome is not known (yet).")]
    Unknown = 0,

    /// <summary>
    /// The test passed.
    /// </summary>
    [MultilineDescription ("The test passed.")]
    Passed = 1,

    /// <summary>
    /// The test passed with a warning.
    /// </summary>
    [MultilineDescription ("The test passed with a warning.")]
    PassedWithWarning = 2,

    /// <summary>
    /// The test failed.
    /// </summary>
    [MultilineDescription ("The test failed.")]
    Failed = 3,

    /// <summary>
    /// The test was canceled.
    /// </summary>
    [MultilineDescription ("The test was canceled.")]
    Canceled = 4,

    [XmlIgnore] Indifferent = PassedWithWarning,
    [XmlIgnore] Error = Canceled,
    [XmlIgnore] NotDefined = Unknown,
  }
}
