using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="AdjustmentCompletionViewModel"/> view.
    /// </summary>
    public class AdjustmentCompletionView : NavigatableView
    {
    }
}
