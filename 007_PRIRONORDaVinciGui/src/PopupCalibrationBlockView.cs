/*
 * PopupCalibrationBlockView derives from NavigatableView; its constructor adds no behaviour.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public  class PopupCalibrationBlockView : NavigatableView
    {
        #region Constructors

        public PopupCalibrationBlockView()
        {
        }

        #endregion
    }
}
