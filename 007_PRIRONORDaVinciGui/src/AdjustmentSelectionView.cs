/*
 * Navigatable view without members; all behaviour is inherited from NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class AdjustmentSelectionView : NavigatableView
    {
        public AdjustmentSelectionView()
        {
        }
    }
}
