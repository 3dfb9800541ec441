/*
 * Declares PopupDosingHeadDataReadErrorView, a NavigatableView subclass whose constructor leaves
 * all setup to the base.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class PopupDosingHeadDataReadErrorView : NavigatableView
    {
        #region Constructors

        public PopupDosingHeadDataReadErrorView()
        {
        }

        #endregion
    }
}
