namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Common;
  using PRIRONOR.DaVinci.WebServiceContracts.Notification;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The asynchronous notification for the IRoutineTestService.StartRoutineTestAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The asynchronous notification for the IRoutineTestService.StartRoutineTestAsync request.")]
  public class StartRoutineTestAsyncNotification : AsynchronousNotification
  {
    /// <summary>
    /// The test step instruction.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The test step instruction.")]
    public RoutineTestStepInstruction TestStepInstruction { get; set; }

    /// <summary>
    /// The test weight.
    /// </summary>
    [MessageBodyMember(Order = 3)]
    [MultilineDescription("The test weight.")]
    public WeightWithUnit TestWeight { get; set; }

    /// <summary>
    /// The test result.
    /// </summary>
    [MessageBodyMember(Order = 4)]
    [MultilineDescription("The test result.")]
    public RoutineTestResult? TestResult { get; set; }

    /// <summary>
    /// The output error.
    /// </summary>
    [MessageBodyMember(Order = 5)]
    [MultilineDescription("The output error.")]
    public OutputResult? OutputError { get; set; }

    /// <summary>
    /// The failure reason.
    /// </summary>
    [MessageBodyMember(Order = 6)]
    [MultilineDescription("The failure reason.")]
    public FailureReason? FailureReason { get; set; }
  }
}
