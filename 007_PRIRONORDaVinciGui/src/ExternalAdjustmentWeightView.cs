using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// A view for use in an external adjustment.
    /// </summary>
    public class ExternalAdjustmentWeightView : NavigatableView
    {
    }
}
