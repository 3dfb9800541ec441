using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateUsbSourceListViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateUsbSourceListView : NavigatableView
    {
    }
}
