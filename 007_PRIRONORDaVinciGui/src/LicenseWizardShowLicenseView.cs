/*
 * Declares LicenseWizardShowLicenseView, a NavigatableView subclass whose parameterless
 * constructor does no work.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;


    public class LicenseWizardShowLicenseView : NavigatableView
    {
        #region Constructors

        public LicenseWizardShowLicenseView()
        {
        }

        #endregion
    }
}
