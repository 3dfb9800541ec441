namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;


  /// <summary>
  /// The response to the IRoutineTestService.StartTestWithBuiltInWeightAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IRoutineTestService.StartTestWithBuiltInWeightAsync request.")]
  public class StartTestWithBuiltInWeightAsyncResponse : AsynchronousResponse
  {
  }
}
