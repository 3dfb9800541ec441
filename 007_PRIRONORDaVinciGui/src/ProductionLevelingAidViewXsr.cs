using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ProductionLevelingAidViewModel"/> view.
    /// </summary>
    public class ProductionLevelingAidViewXsr : NavigatableView
    {
    }
}
