using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestDataViewModel"/> view.
    /// </summary>
    public class RoutineTestDataView : NavigatableView
    {
    }
}
