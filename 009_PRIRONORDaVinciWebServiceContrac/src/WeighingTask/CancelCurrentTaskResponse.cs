namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The response to the IWeighingTaskService.CancelCurrentTask request.
  /// </summary>
  [MessageContract]
  [MultilineDescription("The response to the IWeighingTaskService.CancelCurrentTask request.")]
  public class CancelCurrentTaskResponse : BaseResponse
  {
  }
}
