using Common.BaseFramework.Base.Common;
using Common.BaseFramework.Base.Common.Framework.Gui;
using Common.BaseFramework.Devices;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.CommonDevices.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigable view; the extra using directives add no members here.
    /// </summary>
    public class PopupCalibrationNotificationView : NavigatableView
    {
        #region Constructors

        public PopupCalibrationNotificationView()
        {
        }

        #endregion
    }
}
