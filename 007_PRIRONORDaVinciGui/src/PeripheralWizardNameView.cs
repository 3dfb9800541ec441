using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralWizardNameViewModel"/> view.
    /// </summary>
    public class PeripheralWizardNameView : NavigatableView
    {
    }
}
