using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
  /// <summary>
  /// The tare and zero errors.
  /// </summary>
  [XmlType (Namespace = Constants.XML_NAMESPACE, TypeName = "TareZeroError", IncludeInSchema = true)]
  [MultilineDescription ("The tare and zero errors.")]
  public enum TareZeroError
  {
    /// <summary>
    /// Overload error. 
    /// </summary>
    [MultilineDescription ("Overload error.")]
    Overload = 0,
    /// <summary>
    /// Underload error.
    /// </summary>
    [MultilineDescription ("Underload error.")]
    Underload = 1,
    /// <summary>
    /// Undefined error.
    /// </summary>
    [MultilineDescription ("Undefined error.")]
    Undefined = 2,
    /// <summary>
    /// Static detection failed.
    /// </summary>
    [MultilineDescription ("Static detection failed.")]
    StaticDetectionFailed = 3,
    /// <summary>
    /// Not possible because of current weighing workflow state.
    /// </summary>
    [MultilineDescription ("Not possible because of current weighing workflow state.")]
    NotPossibleDueToCurrentWeighingWorkflowState = 4,

    [MultilineDescription("The weighing method does not allow tare.")]
    WeighingMethodDoesNotAllowTare = 5,
  }
}
