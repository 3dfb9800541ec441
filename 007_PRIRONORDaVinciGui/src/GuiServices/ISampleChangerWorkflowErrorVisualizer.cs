/*
 * Shows sample changer initialize warning and not-ready messages, each taking a close action.
 */
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    public interface ISampleChangerWorkflowErrorVisualizer {
        void ShowSampleChangerInitializeWarningMessage(Action closeAction);
        void ShowSampleChangerNotReadyMessage(Action closeAction);
    }
}
