using PRIRONOR.DaVinci.BusinessLogic.Methods;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    public interface IWeighingItemWorkflowStateVisualizer {
        /// <summary>
        /// The properties are read-only and raise no change notification; RefreshRequired is the
        /// only change signal.
        /// </summary>
        event EventHandler RefreshRequired;

        /// <summary>
        /// Indication if the visualized state is started with an error condition.
        /// This is needed to decide when re-started a workflow if the error states shall be shown again or must be skipped.
        /// </summary>
        bool IsErrorState { get; }

        bool ShowParametersForConfirmation { get; }

        bool ShowAntistaticActionsIfConfigured { get; }

        // GuidanceElement properties

        string GuidanceImagePath { get; }

        string GuidanceImageTitle { get; }

        string GuidanceImageText { get; }

        string GuidanceInstruction { get; }

        string GuidanceInstructionComment { get; }

        // StatusBarElement properties

        StatusBarMode StatusBarMode { get; }

        string StatusBarMessage { get; }

        string StatusBarButtonText { get; }

        Action StatusBarButtonCallback { get; }

        // Details
        MessageBoxDefinition MessageBoxDefinition { get; }
        
        /// <summary>
        /// This is a separate definition for confirming a cancel, distinct from the general
        /// MessageBoxDefinition.
        /// </summary>
        MessageBoxDefinition CancelConfirmationMessageBoxDefinition { get; }

        string StateText { get; }

        /// <summary>
        /// validationErrors is typed object, so implementations must cast it to the type they
        /// expect.
        /// </summary>
        void ValidationFailed(object validationErrors, Action startCallback, Action endCallback);
        
        void ConfirmCancelWorkflow(Action<Workaction> confirmationCallback);
    }
}
