/*
 * Declares ElevatedPermissionLoginView as a NavigatableView subclass; its constructor does nothing
 * beyond the implicit base call.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class ElevatedPermissionLoginView : NavigatableView
    {
        #region Constructors

        public ElevatedPermissionLoginView()
        {
        }

        #endregion
    }
}
