using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceHistoryListViewModel"/> view.
    /// </summary>
    public class ServiceHistoryListView : NavigatableView
    {
    }
}
