using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// A <see cref="NavigatableView"/> for previewing information from a specific <see cref="BusinessLogic.QualityManagement.Adjustment.AdjustmentData"/> object.
    /// </summary>
    public class AdjustmentHistoryDetailView : NavigatableView
    {
    }
}
