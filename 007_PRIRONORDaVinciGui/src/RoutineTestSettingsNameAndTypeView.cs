using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsNameAndTypeViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsNameAndTypeView : NavigatableView
    {
    }
}
