namespace PRIRONOR.DaVinci.WebServiceContracts.Session
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;


  /// <summary>
  /// The response to the ISessionService.CloseSession request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the ISessionService.CloseSession request.")]
  public class CloseSessionResponse : BaseResponse
  {
  }
}
