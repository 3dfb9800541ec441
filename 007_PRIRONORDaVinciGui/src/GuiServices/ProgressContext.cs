/*
 * Identifies the task action a progress refers to, with None for no action.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices {
    public enum ProgressContext {
        None,
        CompleteTask,
        AddResult,
        PrintTaskLabelManually,
        PrintProtocolManually,
        PrintBatchStatisticsManually,
        ExportProtocolManually
    }
}
