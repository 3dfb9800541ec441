namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using System.Xml.Serialization;

  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The minimum weight profile.
  /// </summary>
  [MultilineDescription("The minimum weight profile.")]
  [XmlType(Namespace = NamespaceConstants.XprXsrV03)]
  public class MinWeighProfile
  {
    /// <summary>
    /// The certificate ID.
    /// </summary>
    [MessageBodyMember(Order = 0)]
    [MultilineDescription("The certificate ID.")]
    public string CertificateId { get; set; }

    /// <summary>
    /// The minimum weight type.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The minimum weight type.")]
    public string MinWeighType { get; set; }

    /// <summary>
    /// The weighing tolerance.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The weighing tolerance.")]
    public string WeighingTolerance { get; set; }

    /// <summary>
    /// The safety factor.
    /// </summary>
    [MessageBodyMember(Order = 3)]
    [MultilineDescription("The safety factor.")]
    public string SafetyFactor { get; set; }

    /// <summary>
    /// The expansion factor.
    /// </summary>
    [MessageBodyMember(Order = 4)]
    [MultilineDescription("The expansion factor.")]
    public string ExpansionFactor { get; set; }

    /// <summary>
    /// The minimum weight limits.
    /// </summary>
    [MessageBodyMember(Order = 5)]
    [MultilineDescription("The minimum weight limits.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public MinWeighLimit[] MinWeighLimits { get; set; }
  }
}
