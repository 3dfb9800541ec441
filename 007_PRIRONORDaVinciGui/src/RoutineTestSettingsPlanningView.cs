using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsPlanningViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsPlanningView : NavigatableView
    {
    }
}
