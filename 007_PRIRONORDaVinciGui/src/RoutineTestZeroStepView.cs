using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestZeroStepViewModel"/> view.
    /// </summary>
    public class RoutineTestZeroStepView : NavigatableView
    {
    }
}
