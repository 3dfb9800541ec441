/*
 * LoginView derives from NavigatableView; its constructor adds no state or behaviour.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class LoginView : NavigatableView
    {
        #region Constructors

        public LoginView()
        {
        }

        #endregion
    }
}
