using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="UnattendedRoutineTestWorkScreenViewModel"/> view.
    /// </summary>
    public class UnattendedRoutineTestWorkScreenView : NavigatableView
    {
    }
}
