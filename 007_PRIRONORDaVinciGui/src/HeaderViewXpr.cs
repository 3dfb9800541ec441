using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.Devices.Generic.Communication.Base;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigable view paired with HeaderViewXsr; the two differ only by type.
    /// </summary>
    public class HeaderViewXpr : NavigatableView
    {
        #region Constructors

        public HeaderViewXpr()
        {
        }

        #endregion
    }
}
