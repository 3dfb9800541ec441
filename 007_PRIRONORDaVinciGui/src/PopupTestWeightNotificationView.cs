/*
 * Declares PopupTestWeightNotificationView, a NavigatableView subclass whose constructor does no
 * extra work.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class PopupTestWeightNotificationView : NavigatableView
    {
        #region Constructors

        public PopupTestWeightNotificationView()
        {
        }

        #endregion
    }
}
