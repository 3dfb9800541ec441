using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestEccentricityWeightStepViewModel"/> view.
    /// </summary>
    public class RoutineTestEccentricityWeightStepView : NavigatableView
    {
    }
}
