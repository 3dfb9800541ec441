using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateIncompatibilityViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateIncompatibilityView : NavigatableView
    {
    }
}
