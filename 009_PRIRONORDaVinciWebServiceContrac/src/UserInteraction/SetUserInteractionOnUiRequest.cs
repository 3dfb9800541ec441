namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  using Requests;
  using Tools.MultilineDescription;

  using PRIRONOR.Spectra.WebService;


  /// <summary>
  /// Contains the parameters for the IUserInteractionService.SetUserInteractionOnUi request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("Contains the parameters for the IUserInteractionService.SetUserInteractionOnUi request.")]
  public class SetUserInteractionOnUiRequest : BaseRequest
  {
    /// <summary>
    /// A value indicating whether user interaction on the UI is enabled.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("A value indicating whether user interaction on the UI is enabled.")]
    public bool EnableUserInteractionOnUi { get; set; }
  }
}
