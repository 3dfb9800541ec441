/*
 * Represents the container placement step of a powder dosing routine test, which finishes at once:
 * capturing its result marks it done and not executable and reports no error, while cancelling
 * reports completion right away.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
  /// <summary>
  /// This class is used to represent the powder container placement step.
  /// </summary>
  public partial class PowderDosingPlaceContainerTestStep : BaseRoutineTestStep
  {
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public PowderDosingPlaceContainerTestStep()
      : base(new RoutineTestStepEntity { StepType = (int)RoutineTestStepType.PowderDosingPlaceContainer })
    {
      IsExecutable = true;
      ResetChanged();
    }

    #region ### protected overrides ###

    internal override void CaptureResult(Action<TestStepError> resultCallback)
    {
      // Only one capture is allowed, because the first one clears IsExecutable and any later call
      // throws.
      if ( !IsExecutable )
      {
        throw new InvalidOperationException( "Step is not executable!" );
      }
      IsExecutable = false;
      IsExecutionDone = true;
      resultCallback.Invoke( TestStepError.None );
    }

    internal override void Cancel( Base.Threading.AsyncCallback cancelDoneCallback )
    {
      // No work is pending, so the cancellation is signalled as completed right away.
      AsyncResult.NotifyCompleted( cancelDoneCallback );
    }


    #endregion #################################################################################################
  }
}
