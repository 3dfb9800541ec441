using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Definition of the substance solution workflow solute weight source.
    /// </summary>
    public enum SoluteWeightSource
    {
        /// <summary>
        /// Solute weight source is defined automatized
        /// </summary>
        Automated,

        /// <summary>
        /// Solute weight source is defined manual
        /// </summary>
        Manual,
        ByDifference = Manual,
        Dosed = Automated,
        Measured = Manual,
    }

    /// <summary>
    /// Definition of the solution workflow type.
    /// </summary>
    public enum SolutionType
    {
        /// <summary>
        /// this is the puritycorrected well known solution formulation
        /// </summary>
        Solution = 0,

        /// <summary>
        /// this will be a new kind of formula with a calculation without purity correction
        /// </summary>
        DilutedStockSolution = 1,
        Stock = DilutedStockSolution,
        Default = Solution,
        Molar = Solution,
        Dilution = DilutedStockSolution,
        DirectInput = Solution,
        PureSolvent = DilutedStockSolution,
    }

    /// <summary>
    /// Definition of solution workflow states.
    /// </summary>
    public enum SolutionWorkflowState
    {
        /// <summary>
        /// The user enters or edits the target data; validation happens before preparation.
        /// </summary>
        EnteringTargetData,

        /// <summary>
        /// The workflow is being initialized after the target data passed validation.
        /// </summary>
        Preparing,

        /// <summary>
        /// The sample changer is moving to the next position.
        /// </summary>
        MovingSampleChanger,

        /// <summary>
        /// Solute or solvent is being dosed for the current item.
        /// </summary>
        DosingSubstance,

        /// <summary>
        /// A pause was requested and is waiting for the current step to stop.
        /// </summary>
        Pausing,

        /// <summary>
        /// The workflow is stopped until it is resumed.
        /// </summary>
        Paused,
        AutoAdd,
        Canceling,
        Delivering,
        DuringItemChanged,
        Failure,
        Flush,
        Main,
        Receiving,
    }

    /// <summary>
    /// Interface of Solution Workflow.
    /// </summary>
    public interface ISolutionWorkflow : ISampleChangerWorkflow<SolutionWorkflowState>, Fundamentals.Dosing.IDosingHeadInformationProvider
    {
        /// <summary>
        /// The substance data of the dosing head the process uses.
        /// </summary>
        global::PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData.DosingHeadSubstanceData CurrentSubstanceData { get; }

        /// <summary>
        /// Occurs after <see cref="CurrentSubstanceData"/> has changed.
        /// </summary>
        event global::System.EventHandler<global::PRIRONOR.DaVinci.Base.Events.DataEventArgs<global::PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData.DosingHeadSubstanceData>> CurrentSubstanceDataChanged;

        /// <summary>
        /// Cancels this workflow immediately and reports it as cancelled.
        /// All items in the sample changer config are cancelled.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Pauses this workflow (only pauses the workflow. No message is sent).
        /// </summary>
        void Pause();

        /// <summary>
        /// Resumes this workflow (only resumes the workflow. No message is sent).
        /// </summary>
        /// <param name="onResumed">Callback after the resume operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Resume")]
        void Resume(AsyncCallback<IEnumerable<DosingWorkflowValidationError>> onResumed);

        /// <summary>
        /// Starts this workflow.
        /// </summary>
        /// <param name="onStarted">Callback after the start operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Start(AsyncCallback<WorkflowStartResult> onStarted);

        /// <summary>
        /// Validates the target data within the task.
        /// If no error is detected the workflow will be initialized.
        /// </summary>
        /// <param name="onValidated">Callback after the validation (maybe including the workflow initialization).</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ValidateTargetData(AsyncCallback<IEnumerable<DosingWorkflowValidationError>> onValidated);

        /// <summary>
        /// Sets canceled all items with spillover risk that are not ready for the current workflow state (that is, waiting for spillover confirmation).
        /// </summary>
        /// <param name="onExcluded">Callback after the workflow has been notified about all canceled items.</param>
        void ExcludeItemsWithSpilloverRisk(AsyncCallback onExcluded);

        /// <summary>
        /// Updates IsAutomaticProceedAllowed for the dosing workflow.
        /// </summary>
        /// <param name="isAllowed">Value whether automatically proceeding is allowed</param>
        /// <remarks>The property has default state as 'true'</remarks>
        void UpdateIsAutomaticProceedAllowed(bool isAllowed);
    }
}
