using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestsWorkactionsViewModel"/> view.
    /// </summary>
    public class RoutineTestsWorkactionsView : NavigatableView
    {
    }
}
