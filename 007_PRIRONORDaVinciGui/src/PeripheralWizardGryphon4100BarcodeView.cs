using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralWizardGryphon4100BarcodeViewModel"/> view.
    /// </summary>
    public class PeripheralWizardGryphon4100BarcodeView : NavigatableView
    {
    }
}
