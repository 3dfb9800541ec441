/*
 * PopupBalanceBlockNotificationView derives from NavigatableView and defines only an empty
 * parameterless constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupBalanceBlockNotificationView : NavigatableView
    {
        #region Constructors

        public PopupBalanceBlockNotificationView()
        {
        }

        #endregion
    }
}
