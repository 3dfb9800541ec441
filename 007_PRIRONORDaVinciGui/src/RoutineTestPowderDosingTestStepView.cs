using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestPowderDosingTestStepViewModel"/> view.
    /// </summary>
    public class RoutineTestPowderDosingTestStepView : NavigatableView
    {
    }
}
