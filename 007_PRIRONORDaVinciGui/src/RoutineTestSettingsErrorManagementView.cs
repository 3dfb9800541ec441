using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsErrorManagementViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsErrorManagementView : NavigatableView
    {
    }
}
