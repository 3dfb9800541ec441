namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;


  /// <summary>
  /// The response to the IToleranceProfileService.GetSettings request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IToleranceProfileService.GetSettings request.")]
  public class GetSettingsResponse : BaseResponse
  {
    /// <summary>
    /// The tolerance profile.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The tolerance profile.")]
    public ToleranceProfile ToleranceProfile { get; set; }
  }
}
