using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsView : NavigatableView
    {
    }
}
