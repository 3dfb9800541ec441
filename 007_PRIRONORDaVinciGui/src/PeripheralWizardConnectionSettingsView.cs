using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralWizardConnectionSettingsViewModel"/> view.
    /// </summary>
    public class PeripheralWizardConnectionSettingsView : NavigatableView
    {
    }
}
