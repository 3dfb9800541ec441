using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  /// <summary>
  /// The user interaction service.
  /// </summary>
  [ServiceContract (Namespace = Constants.XML_NAMESPACE)]
  [XmlSerializerFormat (SupportFaults = true)]
  [MultilineDescription ("The user interaction service.")]
  public interface IUserInteractionService
  {
    /// <summary>
    /// Forwards the barcode scanner input asynchronously. The barcode notifications 
    /// can be retrieved with INotificationService.GetNotifications.
    /// </summary>
    /// <param name="forwardBarcodeScannerInputAsyncRequest">The ForwardBarcodeScannerInputAsync request.</param>
    /// <returns>The ForwardBarcodeScannerInputAsync response.</returns>
    [OperationContract (Action = "ForwardBarcodeScannerInputAsync", ReplyAction = "")]
    [MultilineDescription ("Forwards the barcode scanner input asynchronously. The barcode notifications " +
                           "can be retrieved with INotificationService.GetNotifications.")]
    ForwardBarcodeScannerInputAsyncResponse ForwardBarcodeScannerInputAsync (ForwardBarcodeScannerInputAsyncRequest forwardBarcodeScannerInputAsyncRequest);

    /// <summary>
    /// Redirects UI key press events asynchronously. The UI key press notifications
    /// can be retrieved with INotificationService.GetNotifications.
    /// </summary>
    /// <param name="redirectUiKeyPressEventsAsyncRequest">The RedirectUiKeyPressEventsAsync request.</param>
    /// <returns>The RedirectUiKeyPressEventsAsync response.</returns>
    [OperationContract (Action = "RedirectUiKeyPressEventsAsync", ReplyAction = "")]
    [MultilineDescription ("Redirects UI key press events asynchronously. The UI key press notifications " +
                           "can be retrieved with INotificationService.GetNotifications.")]
    RedirectUiKeyPressEventsAsyncResponse RedirectUiKeyPressEventsAsync (RedirectUiKeyPressEventsAsyncRequest redirectUiKeyPressEventsAsyncRequest);

    /// <summary>
    /// Enables or disables the user interaction with the terminal.
    /// </summary>
    /// <param name="setUserInteractionOnUiRequest">The SetUserInteractionOnUI request.</param>
    /// <returns>The SetUserInteractionOnUI response.</returns>
    [OperationContract (Action = "SetUserInteractionOnUi", ReplyAction = "")]
    [MultilineDescription ("Enables or disables the user interaction with the terminal.")]
    SetUserInteractionOnUiResponse SetUserInteractionOnUi (SetUserInteractionOnUiRequest setUserInteractionOnUiRequest);
  }
}
