using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PopupRoutineTestCompletionViewModel"/> view.
    /// </summary>
    public class PopupRoutineTestCompletionView : NavigatableView
    {
    }
}
