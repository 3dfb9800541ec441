using Common.BaseFramework.Base.Common;
using Common.BaseFramework.Base.Common.Framework.Gui;
using Common.BaseFramework.Devices;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.CommonDevices.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigable view with no members; the doubled space before class has no effect.
    /// </summary>
    public  class PopupCalibrationBlockView : NavigatableView
    {
        #region Constructors

        public PopupCalibrationBlockView()
        {
        }

        #endregion
    }
}
