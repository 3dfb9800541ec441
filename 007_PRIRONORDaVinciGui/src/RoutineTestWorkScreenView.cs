using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestWorkScreenViewModel"/> view.
    /// </summary>
    public class RoutineTestWorkScreenView : NavigatableView
    {
    }
}
