/*
 * Declares AccessRfidTagWaitingForTagReconnectedView, a NavigatableView subclass whose empty
 * constructor leaves all setup to the base class.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AccessRfidTagWaitingForTagReconnectedView : NavigatableView
    {
        #region Constructors

        public AccessRfidTagWaitingForTagReconnectedView()
        {
        }

        #endregion
    }
}
