namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;

  using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;

  /// <summary>
  /// The response to the IRoutineTestService.StartRoutineTestAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IRoutineTestService.StartRoutineTestAsync request.")]
  public class StartRoutineTestAsyncResponse : AsynchronousResponse
  {
  }
}
