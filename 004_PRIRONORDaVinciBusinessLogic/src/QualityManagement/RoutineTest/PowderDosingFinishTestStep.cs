/*
 * Represents the end-of-sequence step of a powder dosing routine test, which does no hardware
 * work: capturing its result finishes at once with no error and disables the step, and cancelling
 * just reports completion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
  /// <summary>
  /// This class is used to represent the finish state ('End of sequence' weighing step).
  /// </summary>
  public partial class PowderDosingFinishTestStep : BaseRoutineTestStep
  {
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public PowderDosingFinishTestStep()
      : base(new RoutineTestStepEntity { StepType = (int)RoutineTestStepType.FinishPowderDosing })
    {
      IsExecutable = true;
      ResetChanged();
    }

    #region ### protected overrides ###

    internal override void CaptureResult(Action<TestStepError> resultCallback)
    {
      // Only one capture is allowed, because the first one clears IsExecutable and any later call
      // throws.
      if (!IsExecutable)
      {
        throw new InvalidOperationException( "Step is not executable!" );
      }
      IsExecutable = false;
      IsExecutionDone = true;
      resultCallback.Invoke(TestStepError.None);
    }

    internal override void Cancel( Base.Threading.AsyncCallback cancelDoneCallback )
    {
      // Nothing is running that could be stopped, so the cancel callback is signalled at once.
      AsyncResult.NotifyCompleted( cancelDoneCallback );
    }


    #endregion #################################################################################################
  }
}
