using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateValidationErrorViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateValidationErrorView : NavigatableView
    {
    }
}
