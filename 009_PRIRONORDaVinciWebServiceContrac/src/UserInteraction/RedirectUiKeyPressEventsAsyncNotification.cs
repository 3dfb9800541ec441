namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Notification;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The asynchronous notification for the IUserInteractionService.RedirectUiKeyPressEventsAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The asynchronous notification for the IUserInteractionService.RedirectUiKeyPressEventsAsync request.")]
  public class RedirectUiKeyPressEventsAsyncNotification : AsynchronousNotification
  {
    /// <summary>
    /// The key ID.
    /// </summary>
    [MessageBodyMember(Order = 3)]
    [MultilineDescription("The key ID.")]
    public KeyId KeyId { get; set; }
  }
}
