using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
  /// <summary>
  /// Dto containing result information of a powder dosing test
  /// moving the sample changer
  /// </summary>
  public class MoveSampleChangerPowderTestResult
  {
    /// <summary>
    /// A null abort reason means the move finished without being aborted.
    /// </summary>
    public MoveSampleChangerPowderTestResult(SampleChangerMoveAbortReason? abortReason)
    {
      AbortReason = abortReason;
    }

    public SampleChangerMoveAbortReason? AbortReason { get; private set; }
  }
}
