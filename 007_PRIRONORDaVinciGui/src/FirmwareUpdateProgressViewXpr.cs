using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateProgressViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateProgressViewXpr : NavigatableView
    {
    }
}
