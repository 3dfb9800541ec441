/*
 * Declares Xpr and Xsr NavigatableView subclasses, each with an empty parameterless constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Xpr variant; base class supplies behaviour.
    /// </summary>
    public class WizardSelectionViewXpr : NavigatableView
    {
        #region Constructors

        public WizardSelectionViewXpr()
        {
        }

        #endregion
    }

    /// <summary>
    /// Xsr counterpart with the same empty constructor.
    /// </summary>
    public class WizardSelectionViewXsr : NavigatableView
    {
        #region Constructors

        public WizardSelectionViewXsr()
        {
        }

        #endregion
    }
}
