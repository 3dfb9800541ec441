/*
 * Builds visualizers for a weighing item workflow: a disposable workflow visualizer and a state
 * visualizer exposing guidance, status bar and message box data.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    public interface IWorkflowVisualizerFactory {
        IDisposable CreateWeighingItemWorkflowVisualizer(IWeighingItemWorkflow weighingItemWorkflow);
        IWeighingItemWorkflowStateVisualizer CreateItemWorkflowStateVisualizer(IWeighingItemWorkflow weighingItemWorkflow);
    }
}
