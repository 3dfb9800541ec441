using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PopupDosingJobListViewModel"/> view.
    /// </summary>
    public class PopupDosingJobListView : NavigatableView
    {
    }
}
