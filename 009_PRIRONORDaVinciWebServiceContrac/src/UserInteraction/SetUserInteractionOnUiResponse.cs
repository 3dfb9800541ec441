namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;


  /// <summary>
  /// The response to the IUserInteractionService.SetUserInteractionOnUi request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IUserInteractionService.SetUserInteractionOnUi request.")]
  public class SetUserInteractionOnUiResponse : BaseResponse
  {
  }
}
