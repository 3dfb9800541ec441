using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdatePackageListViewModel"/> view.
    /// </summary>
    public class FirmwareUpdatePackageListView : NavigatableView
    {
    }
}
