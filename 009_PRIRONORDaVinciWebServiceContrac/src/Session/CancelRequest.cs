namespace PRIRONOR.DaVinci.WebServiceContracts.Session
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;
  using PRIRONOR.DaVinci.WebServiceContracts.Session;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// Contains the parameters for the ISessionService.Cancel request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("Contains the parameters for the ISessionService.Cancel request.")]
  public class CancelRequest : BaseRequest
  {
    /// <summary>
    /// The type of the Cancel command.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The type of the Cancel command.")]
    public CancelType CancelType { get; set; }

    /// <summary>
    /// The command ID of the asynchronous command which is canceled.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The command ID of the asynchronous command which is canceled.")]
    public int? CommandId { get; set; }
  }
}
