namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using System.Xml.Serialization;

  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Common;
  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The tolerance profile.
  /// </summary>
  [XmlType(Namespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The tolerance profile.")]
  public class ToleranceProfile
  {
    /// <summary>
    /// The tolerance profile name.
    /// </summary>
    [MessageBodyMember(Order = 0)]
    [MultilineDescription("The tolerance profile name.")]
    public string Name { get; set; }

    /// <summary>
    /// The screen mark color.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The screen mark color.")]
    public ScreenMarkColor ScreenMarkColor { get; set; }

    /// <summary>
    /// The screen mark text.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The screen mark text.")]
    public string ScreenMarkText { get; set; }

    /// <summary>
    /// The environment mode.
    /// </summary>
    [MessageBodyMember(Order = 3)]
    [MultilineDescription("The environment mode.")]
    public EnvironmentMode EnvironmentMode { get; set; }

    /// <summary>
    /// The weighing mode.
    /// </summary>
    [MessageBodyMember(Order = 4)]
    [MultilineDescription("The weighing mode.")]
    public WeighingMode WeighingMode { get; set; }

    /// <summary>
    /// The value release mode.
    /// </summary>
    [MessageBodyMember(Order = 5)]
    [MultilineDescription("The value release mode.")]
    public ValueReleaseMode ValueReleaseMode { get; set; }

    /// <summary>
    /// The display readability.
    /// </summary>
    [MessageBodyMember(Order = 6)]
    [MultilineDescription("The display readability.")]
    public Readability DisplayReadability { get; set; }

    /// <summary>
    /// The zero drift compensation.
    /// </summary>
    [MessageBodyMember(Order = 7)]
    [MultilineDescription("The zero drift compensation.")]
    public bool ZeroDriftCompensation { get; set; }

    /// <summary>
    /// The allowed units.
    /// </summary>
    [MessageBodyMember(Order = 8)]
    [MultilineDescription("The allowed units.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public Unit[] AllowedUnits { get; set; }

    /// <summary>
    /// The calibration certificate information.
    /// </summary>
    [MessageBodyMember(Order = 9)]
    [MultilineDescription("The calibration certificate information.")]
    public CalibrationCertificateInfo CalibrationCertificateInfo { get; set; }

    /// <summary>
    /// The minimum weight profile.
    /// </summary>
    [MessageBodyMember(Order = 10)]
    [MultilineDescription("The minimum weight profile.")]
    public MinWeighProfile MinWeighProfile { get; set; }
  }
}
