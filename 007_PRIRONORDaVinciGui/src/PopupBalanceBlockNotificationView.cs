using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.CommonDevices.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigable view that adds nothing beyond its base type.
    /// </summary>
    public class PopupBalanceBlockNotificationView : NavigatableView
    {
        #region Constructors

        public PopupBalanceBlockNotificationView()
        {
        }

        #endregion
    }
}
