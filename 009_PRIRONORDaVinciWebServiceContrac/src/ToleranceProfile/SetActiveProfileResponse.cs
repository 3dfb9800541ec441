namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;


  /// <summary>
  /// The response to the IToleranceProfileService.SetActiveProfile request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IToleranceProfileService.SetActiveProfile request.")]
  public class SetActiveProfileResponse : BaseResponse
  {
  }
}
