/*
 * Declares AccessRfidTagShowTitrationTagDataView, taking all behaviour from NavigatableView; its
 * constructor body is empty.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AccessRfidTagShowTitrationTagDataView : NavigatableView
    {
        #region Constructors

        public AccessRfidTagShowTitrationTagDataView()
        {
        }

        #endregion
    }
}
