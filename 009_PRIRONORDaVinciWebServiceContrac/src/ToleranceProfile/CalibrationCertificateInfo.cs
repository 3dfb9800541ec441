namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using System;
  using System.Xml.Serialization;

  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The calibration certificate information.
  /// </summary>
  [MultilineDescription("The calibration certificate information.")]
  [XmlType(Namespace = NamespaceConstants.XprXsrV03)]
  public class CalibrationCertificateInfo
  {
    /// <summary>
    /// The certificate ID.
    /// </summary>
    [MessageBodyMember(Order = 0)]
    [MultilineDescription("The certificate ID.")]
    public string CertificateId { get; set; }

    /// <summary>
    /// The calibration date.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The calibration date.")]
    public DateTime? CalibrationDate { get; set; }

    /// <summary>
    /// The next calibration date.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The next calibration date.")]
    public DateTime? NextCalibrationDate { get; set; }
  }
}
