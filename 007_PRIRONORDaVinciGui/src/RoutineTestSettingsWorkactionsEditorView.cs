using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSettingsWorkactionsEditorViewModel"/> view.
    /// </summary>
    public class RoutineTestSettingsWorkactionsEditorView : NavigatableView
    {
    }
}
