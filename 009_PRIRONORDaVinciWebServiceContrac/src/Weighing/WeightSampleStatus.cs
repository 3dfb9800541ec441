using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
  /// <summary>
  /// The weight sample status.
  /// </summary>
  [MultilineDescription ("The weight sample status.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  public enum WeightSampleStatus
  {
    /// <summary>
    /// The 'Ok' status.
    /// </summary>
    [MultilineDescription ("The 'Ok' status.")]   
    Ok = 0,
    /// <summary>
    /// The error status.
    /// </summary>
    [MultilineDescription ("The error status.")]        
    Error = 1,
    /// <summary>
    /// The overload status.
    /// </summary>
    [MultilineDescription ("The overload status.")]        
    Overload = 2,
    /// <summary>
    /// The underload status.
    /// </summary>
    [MultilineDescription ("The underload status.")]        
    Underload = 3,
    /// <summary>
    /// No defined status.
    /// </summary>
    [MultilineDescription ("No defined status.")]        
    Undefined = 4,
    [XmlIgnore] Valid = Ok,
  }
}
