using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestRepeatabilityWeightStepViewModel"/> view.
    /// </summary>
    public class RoutineTestRepeatabilityWeightStepView : NavigatableView
    {
    }
}
