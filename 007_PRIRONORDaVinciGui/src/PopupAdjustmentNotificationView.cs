using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.CommonDevices.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigable view with no state of its own; all behaviour comes from NavigatableView.
    /// </summary>
    public class PopupAdjustmentNotificationView : NavigatableView
    {
        #region Constructors

        public PopupAdjustmentNotificationView()
        {
        }

        #endregion
    }
}
