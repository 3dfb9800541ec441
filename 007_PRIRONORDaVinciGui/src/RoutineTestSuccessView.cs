using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutineTestSuccessViewModel"/> view.
    /// </summary>
    public class RoutineTestSuccessView : NavigatableView
    {
    }
}
