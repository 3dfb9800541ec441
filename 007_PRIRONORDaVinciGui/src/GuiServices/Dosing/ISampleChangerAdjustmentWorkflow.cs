/*
 * Contract for a sample changer adjustment workflow run from the GUI. Its progress is a step
 * value, CurrentStep, announced through CurrentStepChanged, together with an Instruction for the
 * operator and IsNextStepAvailable. StartAdjustment reports a SampleChangerStartAdjustmentResult
 * through its callback, and the moves, CancelOperation and FinishAdjustment likewise report
 * completion through callbacks instead of return values. Step failures are signalled through
 * StepOperationFailed and position changes through SampleChangerPositionChanged, with the current
 * position read by GetCurrentSampleChangerPosition.
 */
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Dosing {
    public enum SampleChangerAdjustmentInstruction {
        None,
        PlaceVialAtPositionOne,
        AdjustPositionAndConfirmWithNext,
        AdjustPositionAndConfirmWithFinish,
        RemoveServiceHead
    }

    public enum SampleChangerAdjustmentWorkflowStep {
        /// <summary>
        /// Pinned to -1 so that WaitForStart becomes 0, the enum default, and the following members
        /// count on from 1.
        /// </summary>
        OperationFailed = -1,
        WaitForStart,
        StartAdjustmentInProgress,
        AdjustmentStarted,
        MovePositionOneToTakeOutPositionInProgress,
        WaitForVialPlacedConfirmation,
        MovePositionOneToHomePositionInProgress,
        HomePositionReached,
        WaitForManualAdjustment,
        ManualAdjustmentInProgress,
        FinishAdjustmentInProgress,
        WaitForServiceHeadDisconnected,
        AdjustmentFinished,
        MovePositionOneToTakeOutPositionFinished,
        AdjustPositionCanceled
    }

    public enum SampleChangerStartAdjustmentResult {
        Started,
        /// <summary>
        /// Kept apart from Failed so a StartAdjustment callback can tell a stop on preconditions
        /// from an operation failure.
        /// </summary>
        CanceledDueToPreconditionViolations,

        Failed
    }

    public interface ISampleChangerAdjustmentWorkflow {
        event EventHandler<DataEventArgs<SampleChangerAdjustmentWorkflowStep>> CurrentStepChanged;

        event EventHandler<StepOperationFailedEventArgs> StepOperationFailed;

        event EventHandler SampleChangerPositionChanged;
        
        SampleChangerAdjustmentWorkflowStep CurrentStep { get; }
        
        TakeOutSide TakeOutSide { get; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property as it retrieves a value from the device.")]
        int GetCurrentSampleChangerPosition();

        /// <summary>
        /// Lets callers test a direction before passing it to AdjustPosition.
        /// </summary>
        bool CanAdjustPosition(MoveDirection moveDirection);
        
        SampleChangerAdjustmentInstruction Instruction { get; }
        
        bool IsNextStepAvailable { get; }

        void StartAdjustment(SampleChangerAdjustmentInitiator initiator, Action<SampleChangerStartAdjustmentResult> startedCallback);
        
        void ConfirmPreconditions();
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void MovePositionOneToTakeOutPosition(Action<SampleChangerMoveAbortReason?> onMoveFinished);
        
        /// <summary>
        /// Unlike the other move methods, this one takes a generic AsyncCallback instead of an
        /// Action.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void MoveToAdjustmentPosition(AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished);
        
        void DefineDosingLiftPositions(decimal safePosition, decimal dosingPosition);
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void AdjustPosition(MoveDirection moveDirection, SampleChangerAdjustmentMoveSize moveSize, Action<AdjustSampleChangerAbortReason?> onMoveFinished);

        void CancelOperation(Action onCancelFinished);
        
        /// <summary>
        /// The bool passed to onFinishedCallback carries the finish outcome.
        /// </summary>
        void FinishAdjustment(Action<bool> onFinishedCallback);

        void ConfirmServiceHeadDisconnected();
    }
}
