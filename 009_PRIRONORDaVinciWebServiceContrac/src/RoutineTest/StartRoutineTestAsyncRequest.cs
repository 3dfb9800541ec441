namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;


  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// Contains the parameters for the IRoutineTestService.StartRoutineTestAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("Contains the parameters for the IRoutineTestService.StartRoutineTestAsync request.")]
  public class StartRoutineTestAsyncRequest : BaseRequest
  {
    /// <summary>
    /// The name of the routine test.
    /// </summary>
    [MessageBodyMember(Order = 1)]
    [MultilineDescription("The name of the routine test.")]
    public string RoutineTestName { get; set; }

    /// <summary>
    /// The test weight names.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The test weight names.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public string[] TestWeightNames { get; set; }
  }
}
