namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Notification;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The asynchronous notification for the IUserInteractionService.ForwardBarcodeScannerInputAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The asynchronous notification for the IUserInteractionService.ForwardBarcodeScannerInputAsync request.")]
  public class ForwardBarcodeScannerInputAsyncNotification : AsynchronousNotification
  {
    /// <summary>
    /// The forwarded barcode.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The forwarded barcode.")]
    public string Barcode { get; set; }
  }
}
