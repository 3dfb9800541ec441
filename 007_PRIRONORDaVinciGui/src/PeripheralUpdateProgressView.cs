using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralUpdateProgressViewModel"/> view.
    /// </summary>
    public class PeripheralUpdateProgressView : NavigatableView
    {
    }
}
