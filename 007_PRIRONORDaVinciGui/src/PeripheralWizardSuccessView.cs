using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralWizardSuccessViewModel"/> view.
    /// </summary>
    public class PeripheralWizardSuccessView : NavigatableView
    {
    }
}
