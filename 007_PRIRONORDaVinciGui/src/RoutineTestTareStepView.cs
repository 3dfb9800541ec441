using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestTareStepViewModel"/> view.
    /// </summary>
    public class RoutineTestTareStepView : NavigatableView
    {
    }
}
