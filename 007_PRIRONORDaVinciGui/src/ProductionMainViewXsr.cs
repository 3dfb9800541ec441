using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ProductionMainViewModel"/> view.
    /// </summary>
    public class ProductionMainViewXsr : NavigatableView
    {
    }
}
