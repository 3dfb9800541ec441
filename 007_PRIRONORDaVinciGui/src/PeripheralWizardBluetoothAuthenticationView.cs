using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralWizardBluetoothAuthenticationViewModel"/> view.
    /// </summary>
    public class PeripheralWizardBluetoothAuthenticationView : NavigatableView
    {
    }
}
