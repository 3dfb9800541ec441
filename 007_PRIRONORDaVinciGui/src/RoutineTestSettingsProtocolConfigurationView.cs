using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsProtocolConfigurationViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsProtocolConfigurationView : NavigatableView
    {
    }
}
