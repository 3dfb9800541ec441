using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestsListViewModel"/> view.
    /// </summary>
    public class RoutineTestsListViewXsr : NavigatableView
    {
    }
}
