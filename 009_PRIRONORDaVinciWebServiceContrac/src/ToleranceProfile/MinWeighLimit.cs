namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using System.Xml.Serialization;

  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The minimum weight limit.
  /// </summary>
  [MultilineDescription("The minimum weight limit.")]
  [XmlType(Namespace = NamespaceConstants.XprXsrV03)]
  public class MinWeighLimit 
  {
    /// <summary>
    /// The tare weight.
    /// </summary>
    [MessageBodyMember(Order = 0)]
    [MultilineDescription("The tare weight.")]
    public string TareWeight { get; set; }

    /// <summary>
    /// The smallest net weight.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The smallest net weight.")]
    public string SmallestNetWeight { get; set; }
  }
}
