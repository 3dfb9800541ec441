/*
 * Declares HostingPageXsr, a XamlBridge UserControl subclass with an empty constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class HostingPageXsr : PRIRONOR.Spectra.XamlBridge.Framework.View.UserControl
    {
        #region Constructors

        public HostingPageXsr()
        {
        }

        #endregion
    }
}
