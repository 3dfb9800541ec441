namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;


  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The parameters of the IToleranceProfileService.GetSettings request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The parameters of the IToleranceProfileService.GetSettings request.")]
  public class GetSettingsRequest : BaseRequest
  {
    /// <summary>
    /// The active tolerance profile name.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The active tolerance profile name.")]
    public string ToleranceProfileName { get; set; }
  }
}
