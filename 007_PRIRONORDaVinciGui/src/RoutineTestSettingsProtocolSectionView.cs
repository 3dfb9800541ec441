using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsProtocolSectionViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsProtocolSectionView : NavigatableView
    {
    }
}
