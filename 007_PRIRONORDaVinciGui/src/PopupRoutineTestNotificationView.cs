/*
 * Declares PopupRoutineTestNotificationView, a NavigatableView subclass with no members beyond an
 * empty constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupRoutineTestNotificationView : NavigatableView
    {
        #region Constructors

        public PopupRoutineTestNotificationView()
        {
        }

        #endregion
    }
}
