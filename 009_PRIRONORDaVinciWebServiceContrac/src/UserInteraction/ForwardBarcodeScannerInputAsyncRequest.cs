namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// Contains the parameters for the IUserInteractionService.ForwardBarcodeScannerInputAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("Contains the parameters for the IUserInteractionService.ForwardBarcodeScannerInputAsync request.")]
  public class ForwardBarcodeScannerInputAsyncRequest : BaseRequest
  {
  }
}
