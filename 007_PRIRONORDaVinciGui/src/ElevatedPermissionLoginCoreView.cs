/*
 * ElevatedPermissionLoginCoreView derives from NavigatableView and defines only an empty public
 * parameterless constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class ElevatedPermissionLoginCoreView : NavigatableView
    {
        #region Constructors

        public ElevatedPermissionLoginCoreView()
        {
        }

        #endregion
    }
}
