using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    /// <summary>
    /// Defines an interface to visualize a dosing process including a sample changer.
    /// </summary>
    public interface IDosingProcessStateSampleChangerVisualizer : IDisposable {
        /// <summary>
        /// Implementations are IDisposable; whoever obtains one is responsible for disposing it.
        /// </summary>
        void DoPause();
        void DoPaused();
        void DoProcess();
        void DoProcessed();
        void DoCancel();
        /// <summary>
        /// The adjustment start and finish calls bracket an internal adjustment run.
        /// </summary>
        void HandleInternalAdjustmentStarted();
        void HandleInternalAdjustmentFinished();
        void ShowMoveToHomeFailedWithLiftBlockedErrorMessage();
        void ShowMoveToHomeFailedWithDecouplingErrorErrorMessage();
    }
}
