/*
 * Receives LabX contract values for the GUI: system state, its enabled flag, screen title info and
 * header icon.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX {
    public interface ILabXGuiContentService {
        void SetSystemState(LabXSystemState labXSystemState);
        void SetIsSystemStateEnabled(bool isSystemStateEnabled);
        void SetTitleInfo(LabXScreenTitleInfo labXScreenTitleInfo);
        void SetLabXHeaderIcon(LabXHeaderIcon labXHeaderIcon);
    }
}
