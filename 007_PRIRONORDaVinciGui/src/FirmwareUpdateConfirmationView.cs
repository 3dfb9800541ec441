using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateConfirmationViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateConfirmationView : NavigatableView
    {
    }
}
