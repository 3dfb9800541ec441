/*
 * Production GUI actions: show device errors and export log files.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.Production {
    public interface IProductionGuiService {
        void ShowDeviceErrors();
        
        void ExportLogFiles();
    }
}
