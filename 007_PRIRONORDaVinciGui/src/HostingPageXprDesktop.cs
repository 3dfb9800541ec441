/*
 * Declares HostingPageXprDesktop, a XamlBridge UserControl subclass whose constructor adds
 * nothing.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class HostingPageXprDesktop : PRIRONOR.Spectra.XamlBridge.Framework.View.UserControl
    {
        #region Constructors

        public HostingPageXprDesktop()
        {
        }

        #endregion
    }
}
