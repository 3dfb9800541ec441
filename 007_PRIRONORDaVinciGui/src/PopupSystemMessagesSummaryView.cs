using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.CommonDevices.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigable view with no fields or logic; it only adds a type to navigate to.
    /// </summary>
    public class PopupSystemMessagesSummaryView : NavigatableView
    {
        #region Constructors

        public PopupSystemMessagesSummaryView()
        {
        }

        #endregion
    }

}
