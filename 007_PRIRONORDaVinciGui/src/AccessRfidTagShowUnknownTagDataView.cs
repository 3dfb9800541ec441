/*
 * AccessRfidTagShowUnknownTagDataView derives from NavigatableView and adds no fields, methods or
 * constructor logic.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AccessRfidTagShowUnknownTagDataView : NavigatableView
    {
        #region Constructors

        public AccessRfidTagShowUnknownTagDataView()
        {
        }

        #endregion
    }
}
