using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateWizardViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateWizardView : NavigatableView
    {
    }
}
