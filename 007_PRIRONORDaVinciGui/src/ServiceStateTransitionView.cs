using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceStateTransitionViewModel"/> view.
    /// </summary>
    public class ServiceStateTransitionView : NavigatableView
    {
    }
}
