/*
 * HostingPageXsrDesktop derives from the XamlBridge UserControl; its parameterless constructor
 * does no work.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class HostingPageXsrDesktop : PRIRONOR.Spectra.XamlBridge.Framework.View.UserControl
    {
        #region Constructors

        public HostingPageXsrDesktop()
        {
        }

        #endregion
    }
}
