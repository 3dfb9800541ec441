/*
 * AccessRfidTagShowPipetteTagDataView is a NavigatableView subclass whose only member is an empty
 * parameterless constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AccessRfidTagShowPipetteTagDataView : NavigatableView
    {
        #region Constructors

        public AccessRfidTagShowPipetteTagDataView()
        {
        }

        #endregion
    }
}
