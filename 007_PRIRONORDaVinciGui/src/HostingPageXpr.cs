/*
 * HostingPageXpr derives from the XamlBridge UserControl rather than NavigatableView; its
 * constructor is empty.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class HostingPageXpr : PRIRONOR.Spectra.XamlBridge.Framework.View.UserControl
    {
        #region Constructors

        public HostingPageXpr()
        {
        }

        #endregion
    }
}
