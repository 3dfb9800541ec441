using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PopupUsbPeripheralWizardAddPeripheralViewModel"/> view.
    /// </summary>
    public class PopupUsbPeripheralWizardAddPeripheralView : NavigatableView
    {
    }
}
