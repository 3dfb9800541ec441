using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestStepsFooterViewModel"/> view.
    /// </summary>
    public class RoutineTestStepsFooterView : NavigatableView
    {
    }
}
