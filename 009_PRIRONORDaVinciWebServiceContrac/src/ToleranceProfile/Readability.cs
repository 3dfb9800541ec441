using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  /// <summary>
  /// The readability.
  /// </summary>
  [MultilineDescription ("The readability.")]
  [XmlType (Namespace = Constants.XML_NAMESPACE)]
  [SuppressMessage ("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName")]
  public enum Readability
  {
    /// <summary>
    /// 5d readability.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    [MultilineDescription("5d readability.")]
    Readability5d = 0,

    /// <summary>
    /// 2d readability.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    [MultilineDescription("2d readability.")]
    Readability2d = 1,

    /// <summary>
    /// 1000d readability.
    /// </summary>
    [MultilineDescription("1000d readability.")]
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    Readability1000d = 2,

    /// <summary>
    /// 100d readability.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    [MultilineDescription("100d readability.")]
    Readability100d = 3,

    /// <summary>
    /// 10d readability.
    /// </summary>
    [MultilineDescription("10d readability.")]
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    Readability10d = 4,

    /// <summary>
    /// 1d readability.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    [MultilineDescription("1d readability.")]
    Readability1d = 5,

    /// <summary>
    /// 20d readability.
    /// </summary>
    [MultilineDescription("20d readability.")]
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    Readability20d = 6,

    /// <summary>
    /// 50d readability.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    [MultilineDescription("50d readability.")]
    Readability50d = 7,

    /// <summary>
    /// 200d readability.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    [MultilineDescription("200d readability.")]
    Readability200d = 8,

    /// <summary>
    /// 500d readability.
    /// </summary>
    [MultilineDescription("500d readability.")]
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "d")]
    Readability500d = 9
  }
}
