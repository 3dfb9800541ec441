using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsWorkactionsWizardViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsWorkactionsWizardView : NavigatableView
    {
    }
}
