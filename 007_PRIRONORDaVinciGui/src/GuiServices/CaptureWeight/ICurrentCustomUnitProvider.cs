/*
 * Supplies the current custom unit definition; instances are set into and removed from
 * ICaptureWeightGuiService.
 */
using PRIRONOR.DaVinci.Devices.Helpers;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight {
    public interface ICurrentCustomUnitProvider {
        CustomUnitDefinition CurrentCustomUnitDefinition { get; }
    }
}
