/*
 * AccessRfidTagWaitingForTagView derives from NavigatableView and defines only an empty
 * parameterless constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AccessRfidTagWaitingForTagView : NavigatableView
    {
        #region Constructors

        public AccessRfidTagWaitingForTagView()
        {
        }

        #endregion
    }
}
