namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// Contains the parameters for the IWeighingTaskService.CancelCurrentTask request.
  /// </summary>
  [MessageContract]
  [MultilineDescription("Contains the parameters for the IWeighingTaskService.CancelCurrentTask request.")]
  public class CancelCurrentTaskRequest : BaseRequest
  {
  }
}
