using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="EmvTestsViewModel"/> view.
    /// </summary>
    public class EmvTestsViewXsr : NavigatableView
    {
    }
}
