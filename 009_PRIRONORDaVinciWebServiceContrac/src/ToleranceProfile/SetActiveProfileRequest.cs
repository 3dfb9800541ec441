namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;


  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The parameters of the IToleranceProfileService.SetActiveProfile request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The parameters of the IToleranceProfileService.SetActiveProfile request.")]
  public class SetActiveProfileRequest : BaseRequest
  {
    /// <summary>
    /// The name of the tolerance profile to be activated.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The name of the tolerance profile to be activated.")]
    public string ToleranceProfileName { get; set; }
  }
}
