using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdatePackageDetailsViewModel"/> view.
    /// </summary>
    public class FirmwareUpdatePackageDetailsViewXpr : NavigatableView
    {
    }
}
