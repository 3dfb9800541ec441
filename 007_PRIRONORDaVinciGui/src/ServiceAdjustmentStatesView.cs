using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceAdjustmentStatesViewModel"/> view.
    /// </summary>
    public class ServiceAdjustmentStatesView : NavigatableView
    {
    }
}
