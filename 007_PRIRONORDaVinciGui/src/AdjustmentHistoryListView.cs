using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// A navigatable view to display a list of <see cref="BusinessLogic.QualityManagement.Adjustment.AdjustmentData"/> objects
    /// </summary>
    public class AdjustmentHistoryListView : NavigatableView
    {
    }
}
