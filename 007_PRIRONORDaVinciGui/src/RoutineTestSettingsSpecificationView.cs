using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsSpecificationViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsSpecificationView : NavigatableView
    {
    }
}
