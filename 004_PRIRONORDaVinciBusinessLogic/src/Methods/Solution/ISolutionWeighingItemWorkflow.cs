using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Definition of solution item workflow states.
    /// </summary>
    public enum SolutionWeighingItemWorkflowState
    {
        #region Initialization

        /// <summary>
        /// Waiting for the confirmation of the settings.
        /// </summary>
        WaitingForSettingsConfirmation = 0,

        /// <summary>
        /// Waiting until the dosing head for the solute is available.
        /// </summary>
        WaitingForSoluteHead,

        /// <summary>
        /// Waiting for the user to start dosing the solute.
        /// </summary>
        WaitingForStartSoluteDosing,

        /// <summary>
        /// The solute is being dosed.
        /// </summary>
        SoluteDosing,

        /// <summary>
        /// A spillover risk was detected; the user must either continue or cancel the item.
        /// </summary>
        WaitingForSpilloverConfirmation,

        /// <summary>
        /// Waiting until the dosing head for the solvent is available.
        /// </summary>
        WaitingForSolventHead,

        /// <summary>
        /// Waiting for the user to start dosing the solvent.
        /// </summary>
        WaitingForStartSolventDosing,

        /// <summary>
        /// The solvent is being dosed.
        /// </summary>
        SolventDosing,

        /// <summary>
        /// Manual solute preweighing: waiting for confirmation that the container is on the
        /// balance.
        /// </summary>
        WaitingForManualWeighingContainerPlacedConfirmation,

        /// <summary>
        /// Manual solute preweighing: waiting to capture the solute weight.
        /// </summary>
        WaitingForSoluteWeightCapture,

        /// <summary>
        /// The solute weight is being captured.
        /// </summary>
        CapturingSoluteWeight,

        /// <summary>
        /// Decides which state the item starts in, for example manual or automated solute.
        /// </summary>
        InitialWorkflowStateEvaluation,
        #endregion

        #region Processing
        /// <summary>
        /// Both parts are dosed and the item is complete.
        /// </summary>
        SolutionFinished,
        #endregion
        Idle = 13,
        AwaitingManualSoluteTaringConfirmation = 14,
        AttachLiquidHead = 15,
        AttachPowderHead = 16,
        CalculatingResult = 17,
        DosingCompleted = 18,
        DosingControlVesselWeight = 19,
        DosingSoluteWithoutWaitingRepWeighing = 20,
        DosingSoluteWithWaitingRepWeighing = 21,
        FinalizingByMovingBalanceToPosition = 22,
        PendingSoluteDosingSettledWeight = 23,
        PressStartAndThenPlacePowderVessel = WaitingForManualWeighingContainerPlacedConfirmation,
        RepeatingSoluteWeighing = 25,
        ResumingSoluteDosing = 26,
        StartingContinuousSoluteDosing = 27,
        WaitingForProcessingBegin = 28,
        WaitingForUserForConfirmation = 29,
        WaitingForVesselLift = 30,
        WaitingToResumeSoluteDosing = 31,
        Weighing = 32,
        WeighingItemCommonOutputSaved = 33,
        WeighingPauseBeforeEvaluation = 34,
    }

    /// <summary>
    /// Part of the solution: none, solute or solvent.
    /// </summary>
    public enum SolutionPart
    {
        /// <summary>
        /// No part is being processed.
        /// </summary>
        None,

        /// <summary>
        /// The dissolved substance, dosed first.
        /// </summary>
        Solute,

        /// <summary>
        /// The liquid added after the solute.
        /// </summary>
        Solvent,
        PreWeighing = None,
    }

    /// <summary>
    /// Interface of Solution Weighing Item Workflow.
    /// </summary>
    public interface ISolutionWeighingItemWorkflow : IDosingWeighingItemWorkflow, IWeighingItemWorkflow
    {
        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        SolutionWeighingItemWorkflowState State { get; }

        /// <summary>
        /// Gets the current part of the solution (solute or solvent).
        /// </summary>
        SolutionPart SolutionPart { get; }

        /// <summary>
        /// Gets a value indicating whether the current task item is configured for manual solute preweighing.
        /// </summary>
        bool IsManualSolute { get; }

        /// <summary>
        /// Gets a value indicating whether the current task item is configured for manual solute preweighing with taring.
        /// </summary>
        bool IsManualSoluteTaring { get; }

        /// <summary>
        /// Cancels the workflow step for the current task item.
        /// </summary>
        /// <param name="onCanceled">A callback that is invoked after the current item has been canceled.</param>
        void CancelCurrentItem(AsyncCallback onCanceled);

        /// <summary>
        /// Gets a value indicating whether the item cancel operation is available.
        /// </summary>
        bool IsCancelCurrentItemAvailable { get; }


        /// <summary>
        /// Forces the workflow to continue after the spillover detection.
        /// </summary>
        void ContinueAfterSpilloverDetection(System.Action<object> validationFailedCallback);

        /// <summary>
        /// Cancels the workflow step for the current task item after the spillover detection.
        /// </summary>
        /// <param name="onCanceled">A callback that is invoked after the current item has been canceled.</param>
        void CancelItemAfterSpilloverDetection(AsyncCallback onCanceled);

        /// <summary>
        /// Gets the target weight of the solvent.
        /// </summary>
        /// <value>The target weight of the solvent.</value>
        Weight TargetWeightSolvent { get; }
    }
}
