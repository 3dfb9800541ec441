using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsWeightsViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsWeightsView : NavigatableView
    {
    }
}
