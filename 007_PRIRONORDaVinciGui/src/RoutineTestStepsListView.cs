using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestStepsListViewModel"/> view.
    /// </summary>
    public class RoutineTestStepsListView : NavigatableView
    {
    }
}
