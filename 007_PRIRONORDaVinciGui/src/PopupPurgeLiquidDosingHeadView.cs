/*
 * PopupPurgeLiquidDosingHeadView derives from NavigatableView; its constructor adds no state or
 * behaviour.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class PopupPurgeLiquidDosingHeadView : NavigatableView
    {
        #region Constructors

        public PopupPurgeLiquidDosingHeadView()
        {
        }

        #endregion
    }
}
