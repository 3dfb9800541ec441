/*
 * HostingPageXprDesktopPortable derives from the XamlBridge UserControl and defines only an empty
 * parameterless constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class HostingPageXprDesktopPortable : PRIRONOR.Spectra.XamlBridge.Framework.View.UserControl
    {
        #region Constructors

        public HostingPageXprDesktopPortable()
        {
        }

        #endregion
    }
}
