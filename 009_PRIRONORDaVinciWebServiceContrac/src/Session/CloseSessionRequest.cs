namespace PRIRONOR.DaVinci.WebServiceContracts.Session
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;


  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// Contains the parameters for the ISessionService.CloseSession request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("Contains the parameters for the ISessionService.CloseSession request.")]
  public class CloseSessionRequest : BaseRequest
  {
  }
}
