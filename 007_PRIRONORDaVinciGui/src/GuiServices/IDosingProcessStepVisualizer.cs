using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    /// <summary>
    /// Defines an interface to visualize the current step of a dosing process.
    /// </summary>
    public interface IDosingProcessStepVisualizer {
        void VisualizePreparing();
        void VisualizeDetectingStaticCharge();
        /// <summary>
        /// The only step that takes data: the reason the dosing process was interrupted.
        /// </summary>
        void VisualizeWaitingForStaticChargeDetectionHandling(DosingProcessInterruptionReason dosingProcessInterruptionReason);
        void VisualizeTaring();
        void VisualizeDosing();
        void VisualizeCompletingWhenPausing();
        void VisualizeCapturingWeight();
        void VisualizeFinishingDosing();
        /// <summary>
        /// Covers the state with no process running rather than a dosing step.
        /// </summary>
        void VisualizeProcessNotRunning();
        void VisualizeInternalAdjustmentRunning();
    }
}
