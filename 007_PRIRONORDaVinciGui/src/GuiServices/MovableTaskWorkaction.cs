/*
 * Task workactions passed to the ShowMoreTaskActionsPopup overload of IWeighingTaskGuiService.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices {
    public enum MovableTaskWorkaction {
        CancelTask,
        ShowTaskSettings,
        StartDetectStaticCharge,
        StartDischarge,
        StopDischarge,
        PurgeLiquidDosingHead
    }
}
