namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Notification;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The asynchronous notification for the IRoutineTestService.StartTestWithBuiltInWeightAsync request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The asynchronous notification for the IRoutineTestService.StartTestWithBuiltInWeightAsync request.")]
  public class StartTestWithBuiltInWeightAsyncNotification : AsynchronousNotification
  {
    /// <summary>
    /// The weight deviation.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The weight deviation.")]
    public decimal? WeightDeviation { get; set; }

    /// <summary>
    /// The failure reason.
    /// </summary>
    [MessageBodyMember(Order = 3)]
    [MultilineDescription("The failure reason.")]
    public FailureReason? FailureReason { get; set; }
  }
}
