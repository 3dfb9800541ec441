using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralWizardSelectionViewModel"/> view.
    /// </summary>
    public class PeripheralWizardSelectionView : NavigatableView
    {
    }
}
