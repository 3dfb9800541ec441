using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines a service that represents the work-flow.
    /// </summary>
    /// <remarks>
    /// If event subscribers will require dispatching, they need to use
    /// the mechanisms specfici for doing this <see cref="GuiServiceExtensionMethods"/>.
    /// </remarks>
    public interface IWeighingItemWorkflowGuiService
    {
        /// <summary>
        /// Notify the potential subscriber(s) that the underlying workflow has changed.
        /// </summary>
        event EventHandler WorkflowChanged;

        /// <summary>
        /// Notify the potential subscriber(s) that the underlying weighings state has changed.
        /// </summary>
        event EventHandler WorkflowStateChanged;

        /// <summary>
        /// Gets the current work item workflow
        /// </summary>
        IWeighingItemWorkflow CurrentWeighingItemWorkflow { get; }

        /// <summary>
        /// Returns a value indicating if the workflow is available.
        /// </summary>
        bool IsWorkflowAvailable { get; }

        /// <summary>
        /// Returns a value indicating if the workflow is in an error state.
        /// </summary>
        bool IsErrorState { get; }

        /// <summary>
        /// Gets a value indicating if potential deviating settings
        /// compared to the recipe need confirmation by the user.
        /// </summary>
        bool ShowParametersForConfirmation { get; }

        /// <summary>
        /// Returns the path to the guidance image if any is available
        /// </summary>
        string GuidanceImagePath { get; }

        /// <summary>
        /// Returns the title of the guidance image
        /// </summary>
        string GuidanceImageTitle { get; }

        /// <summary>
        /// Returns the descriptional text of the guidance image
        /// </summary>
        string GuidanceImageText { get; }

        /// <summary>
        /// Returns the instruction for the current state, if any is available
        /// </summary>
        string GuidanceInstruction { get; }

        /// <summary>
        /// Returns the comment for the current state, if any is available
        /// </summary>
        string GuidanceInstructionComment { get; }

        /// <summary>
        /// Gets a value indicating if a guidance instruction is available
        /// </summary>
        bool IsGuidanceInstructionAvailable { get; }

        /// <summary>
        /// Returns a value indicating if a workflow has been started.
        /// </summary>
        bool IsWorkflowStarted { get; }

        /// <summary>
        /// Returns a value indicating if the workflow can be started.
        /// </summary>
        bool IsWorkflowStartPossible { get; }

        /// <summary>
        /// Returns a value indicating if the current workflow can go to the next state.
        /// </summary>
        bool IsGoToNextWorkflowStatePossible { get; }

        /// <summary>
        /// Returns a value indicating if the current workflow can be canceled.
        /// </summary>
        bool IsCancelWorkflowPossible { get; }

        /// <summary>
        /// Returns a value indicating if the user can request to retry a method.
        /// </summary>
        bool IsRetryPossible { get; }

        /// <summary>
        /// Gets a valuew indicating if antistatic actions are possible.
        /// </summary>
        bool AreAntistaticActionsPossible { get; }

        /// <summary>
        /// Returns a string with the current status of the state machine
        /// </summary>
        string StateText { get; }

        /// <summary>
        /// Request the service to start the current work item workflow.
        /// </summary>
        void StartWorkflow();

        /// <summary>
        /// "Ack" the request to start the work item.
        /// </summary>
        void GoToNextWorkflowState();

        /// <summary>
        /// "Ack" the request to cancel the work item.
        /// </summary>
        void CancelWorkflow();

        /// <summary>
        /// "Ack" the retry of the work item.
        /// </summary>
        void Retry();

        /// <summary>
        /// Request the service to show the antistatic actions (i.e. options to manually trigger
        /// antistatic actions).
        /// </summary>
        void ShowAntistaticActionsPopup();

        /// <summary>
        /// Sets a flag indicating if the work-flow is allowed to continue automatically.
        /// </summary>
        /// <param name="value">The flag to indicate the allowance to automatically continue</param>
        void UpdateAutomaticProceedAllowed(bool value);
    }
}
