using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestStepsHeaderViewModel"/> view.
    /// </summary>
    public class RoutineTestStepsHeaderView : NavigatableView
    {
    }
}
