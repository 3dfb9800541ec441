/*
 * Declares PopupCalibrationNotificationView, a NavigatableView subclass with no members beyond an
 * empty constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupCalibrationNotificationView : NavigatableView
    {
        #region Constructors

        public PopupCalibrationNotificationView()
        {
        }

        #endregion
    }
}
