namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// Contains the parameters for the IWeighingTaskService.AddToProtocol request.
  /// </summary>
  [MessageContract]
  [MultilineDescription("Contains the parameters for the IWeighingTaskService.AddToProtocol request.")]
  public class AddToProtocolRequest : BaseRequest
  {
  }
}
