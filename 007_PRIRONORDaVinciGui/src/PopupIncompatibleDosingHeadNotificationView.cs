/*
 * Declares PopupIncompatibleDosingHeadNotificationView, a NavigatableView subclass whose empty
 * constructor leaves all behaviour to the base.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupIncompatibleDosingHeadNotificationView : NavigatableView
    {
        #region Constructors

        public PopupIncompatibleDosingHeadNotificationView()
        {
        }

        #endregion
    }
}
