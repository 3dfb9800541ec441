using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestTareStepWithPlaceRemoveWeightViewModel"/> view.
    /// </summary>
    public class RoutineTestTareStepWithPlaceRemoveWeightView : NavigatableView
    {
    }
}
