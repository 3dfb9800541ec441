namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The response to the IUserInteractionService.ForwardBarcodeScannerInputAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IUserInteractionService.ForwardBarcodeScannerInputAsync request.")]
  public class ForwardBarcodeScannerInputAsyncResponse : AsynchronousResponse
  {
  }
}
