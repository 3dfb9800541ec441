namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;


  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The parameters of the IToleranceProfileService.GetListOfProfiles request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The parameters of the IToleranceProfileService.GetListOfProfiles request.")]
  public class GetListOfProfilesRequest : BaseRequest
  {
  }
}
