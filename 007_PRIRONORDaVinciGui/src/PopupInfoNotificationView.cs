/*
 * PopupInfoNotificationView derives from NavigatableView; its constructor is empty and the
 * Communication import goes unreferenced here.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.Communication;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupInfoNotificationView : NavigatableView
    {
        #region Constructors

        public PopupInfoNotificationView()
        {
        }

        #endregion
    }
}
