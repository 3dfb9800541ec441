namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    using PRIRONOR.DaVinci.BusinessLogic.LicenseWizards;

    /// <summary>
    /// Navigable view; the LicenseWizards using adds no members here.
    /// </summary>
    public class LicenseWizardShowLicenseView : NavigatableView
    {
        #region Constructors

        public LicenseWizardShowLicenseView()
        {
        }

        #endregion
    }
}
