using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSensitivityWeightStepViewModel"/> view.
    /// </summary>
    public class RoutineTestSensitivityWeightStepView : NavigatableView
    {
    }
}
