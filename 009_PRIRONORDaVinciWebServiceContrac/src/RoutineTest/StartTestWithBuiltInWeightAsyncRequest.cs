namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;


  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// Contains the parameters for the IRoutineTestService.StartTestWithBuiltInWeightAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("Contains the parameters for the IRoutineTestService.StartTestWithBuiltInWeightAsync request.")]
  public class StartTestWithBuiltInWeightAsyncRequest : BaseRequest
  {
  }
}
