using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PopupPeripheralWizardAddPeripheralViewModel"/> view.
    /// </summary>
    public class PopupPeripheralWizardAddPeripheralView : NavigatableView
    {
    }
}
