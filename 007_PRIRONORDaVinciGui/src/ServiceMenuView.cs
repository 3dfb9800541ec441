using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceMenuViewModel"/> view.
    /// </summary>
    public class ServiceMenuView : NavigatableView
    {
    }
}
