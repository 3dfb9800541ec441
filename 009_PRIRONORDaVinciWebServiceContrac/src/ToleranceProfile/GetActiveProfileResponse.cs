namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The response to the IToleranceProfileService.GetActiveProfile request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IToleranceProfileService.GetActiveProfile request.")]
  public class GetActiveProfileResponse : BaseResponse
  {
    /// <summary>
    /// The name of the active tolerance profile.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The name of the active tolerance profile.")]
    public string ToleranceProfileName { get; set; }
  }
}
