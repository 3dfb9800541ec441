/*
 * PopupCopyDosingHeadDataView derives from NavigatableView; its parameterless constructor does no
 * extra work.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class PopupCopyDosingHeadDataView : NavigatableView
    {
        #region Constructors

        public PopupCopyDosingHeadDataView()
        {
        }

        #endregion
    }
}
