/*
 * Declares PopupAdjustmentNotificationView, a NavigatableView subclass whose constructor body is
 * empty.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupAdjustmentNotificationView : NavigatableView
    {
        #region Constructors

        public PopupAdjustmentNotificationView()
        {
        }

        #endregion
    }
}
