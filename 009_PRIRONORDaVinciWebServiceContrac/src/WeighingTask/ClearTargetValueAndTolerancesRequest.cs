namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The response to the IWeighingTaskService.ClearTargetValueAndTolerances request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IWeighingTaskService.ClearTargetValueAndTolerances request.")]
  public class ClearTargetValueAndTolerancesRequest : BaseRequest
  {
  }
}
