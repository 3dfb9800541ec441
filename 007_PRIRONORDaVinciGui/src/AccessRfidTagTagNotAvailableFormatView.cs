/*
 * AccessRfidTagTagNotAvailableFormatView is a NavigatableView subclass; its parameterless
 * constructor does nothing beyond the implicit base call.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AccessRfidTagTagNotAvailableFormatView : NavigatableView
    {
        #region Constructors

        public AccessRfidTagTagNotAvailableFormatView()
        {
        }

        #endregion
    }
}
