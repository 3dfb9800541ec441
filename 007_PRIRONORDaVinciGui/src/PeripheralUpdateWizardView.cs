using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralUpdateWizardViewModel"/> view.
    /// </summary>
    public class PeripheralUpdateWizardView : NavigatableView
    {
    }
}
