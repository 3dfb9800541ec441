/*
 * Declares Xpr and Xsr NavigatableView subclasses that add nothing beyond empty constructors.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Xpr variant; no fields or methods.
    /// </summary>
    public class WizardStagesViewXpr : NavigatableView
    {
        #region Constructors

        public WizardStagesViewXpr()
        {
        }

        #endregion
    }

    /// <summary>
    /// Xsr counterpart, identical in shape.
    /// </summary>
    public class WizardStagesViewXsr : NavigatableView
    {
        #region Constructors

        public WizardStagesViewXsr()
        {
        }

        #endregion
    }
}
