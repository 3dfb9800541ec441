using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateSourceErrorViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateSourceErrorView : NavigatableView
    {
    }
}
