using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceWorkScreenViewModel"/> view.
    /// </summary>
    public class ServiceWorkScreenView : NavigatableView
    {
    }
}
