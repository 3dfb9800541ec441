using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// A <see cref="NavigatableView"/> for displaying information about a <see cref="BusinessLogic.QualityManagement.Adjustment.AdjustmentData"/> object.
    /// </summary>
    public class AdjustmentDataView : NavigatableView
    {
    }
}
