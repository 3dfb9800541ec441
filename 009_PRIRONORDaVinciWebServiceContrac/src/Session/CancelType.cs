using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Session
{
  /// <summary>
  /// The cancel types. 
  /// </summary>
  [XmlType (Namespace = Constants.XML_NAMESPACE, TypeName = "CancelType", IncludeInSchema = true)]
  [MultilineDescription ("The cancel types.")]
  public enum CancelType
  {
    /// <summary>
    /// All commands are canceled.
    /// </summary>
    [MultilineDescription ("All commands are canceled.")]
    All = 0,
    /// <summary>
    /// The current synchronous command is canceled.
    /// </summary>
    [MultilineDescription ("The current synchronous command is canceled.")]
    CurrentSynchronous = 1,
    /// <summary>
    /// A specific asynchronous command is canceled.
    /// </summary>
    [MultilineDescription ("A specific asynchronous command is canceled.")]
    Asynchronous = 2
  }
}
