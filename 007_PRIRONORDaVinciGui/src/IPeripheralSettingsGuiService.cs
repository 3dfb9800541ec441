/*
 * Opens the settings display for one given peripheral.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

namespace PRIRONOR.DaVinci.Gui
{
    public interface IPeripheralSettingsGuiService
    {
        void ShowPeripheral(IPeripheral peripheral);
    }
}
