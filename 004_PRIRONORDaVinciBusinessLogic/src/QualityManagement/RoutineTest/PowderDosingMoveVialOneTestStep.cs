/*
 * Moves vial one of the sample changer to a fixed position as one step of a powder dosing routine
 * test. CaptureResult stores the caller's callback and asks the owning PowderDosingTest to move
 * the vial. When the move reports back, the step records any abort reason, maps it to an error or
 * success, marks itself done and not executable, and invokes the stored callback once. Cancel
 * hands the cancellation to the same owning test. IsExecuting and IsLoadingVial raise change
 * notifications only when their value really changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
  /// <summary>
  /// This class is used to represent the move vial one step.
  /// </summary>
  public partial class PowderDosingMoveVialOneTestStep : BaseRoutineTestStep
  {
    #region ### variables ###
    private readonly SampleChangerPredefinedPosition _predefinedPosition;
    private Action<TestStepError> _resultCallback;
    /// <summary>
    /// Null until a move finishes; a value taken from the move result means the move was aborted.
    /// </summary>
    private SampleChangerMoveAbortReason? _abortReason;
    private bool _isExecuting;
    private bool _isLoadingVial;
    #endregion #################################################################################################

    #region ### ctors ###

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public PowderDosingMoveVialOneTestStep( SampleChangerPredefinedPosition predefinedPosition, bool isLoadingVial, bool isExecutable )
      : base(new RoutineTestStepEntity { StepType = (int)RoutineTestStepType.PowderDosingMoveSampleChanger} )
    {
      _predefinedPosition = predefinedPosition;
      IsLoadingVial = isLoadingVial;
      IsExecutable = isExecutable;

      ResetChanged();
    }

    #endregion #################################################################################################

    #region ### properties ###

    public bool IsExecuting
    {
      get { return _isExecuting; }
      protected set
      {
        if ( value != _isExecuting )
        {
          _isExecuting = value;
          OnPropertyChanged( "IsExecuting", false );
        }
      }
    }

    public bool IsLoadingVial
    {
      get { return _isLoadingVial; }
      private set
      {
        if ( value != _isLoadingVial )
        {
          _isLoadingVial = value;
          OnPropertyChanged( "IsLoadingVial", false );
        }
      }
    }

    public SampleChangerMoveAbortReason? AbortReason
    {
      get { return _abortReason; }
    }

    public SampleChangerPredefinedPosition PredefinedPosition
    {
      get { return _predefinedPosition; }
    }

    #endregion #################################################################################################

    #region ### method overrides ###

    internal override void CaptureResult(Action<TestStepError> resultCallback)
    {
      if (!IsExecutable)
      {
        throw new InvalidOperationException( "Step is not executable!" );
      }
      // Kept so that the asynchronous move completion can report back through FinishCaptureResult.
      _resultCallback = resultCallback;
      MoveSampleChanger();
    }

    internal override void Cancel(Base.Threading.AsyncCallback cancelDoneCallback)
    {
      PowderDosingTest.CancelMoveVialOneToPosition( cancelDoneCallback );
    }

    /// <summary>
    /// Lets code in the same assembly enable or disable the step after construction.
    /// </summary>
    internal void SetIsExecutable(bool isExecutable)
    {
      IsExecutable = isExecutable;
    }

    #endregion #################################################################################################

    #region ### private methods ###

    private void MoveSampleChanger()
    {
      IsExecuting = true;
      PowderDosingTest.MoveVialOneToPosition( _predefinedPosition,  result =>
      {
        // A null result is reported as Canceled without marking the step done, so it stays
        // executable.
        if ( result == null )
        {
          FinishCaptureResult( TestStepError.Canceled );
          return;
        }
        _abortReason = result.AbortReason;
        // An abort reason of any kind makes the step an Error; only a move without one yields
        // None.
        var testStepError = _abortReason.HasValue ? TestStepError.Error : TestStepError.None;

        IsExecuting = false;
        IsExecutionDone = true;
        // This is false here, because IsExecutionDone was just set, so a finished step cannot be
        // captured again.
        IsExecutable = !IsExecutionDone;

        FinishCaptureResult( testStepError );
      } );
    }

    private void FinishCaptureResult(TestStepError testStepError)
    {
      // To prevent multiple calls of the callback we remove them afterwards
      if ( _resultCallback != null )
      {
        _resultCallback.Invoke( testStepError );
        _resultCallback = null;
      }
    }
    
    #endregion ##################################################################################################

    private PowderDosingTest PowderDosingTest
    {
      // Works only when the step belongs to a PowderDosingTest; the cast throws for any other
      // routine test type.
      get { return (PowderDosingTest)RoutineTest; }
    }
  }
}
