/*
 * Declares Xpr and Xsr NavigatableView subclasses; each holds only an empty constructor, and the
 * BusinessLogic import is not referenced by either.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.DaVinci.BusinessLogic;

    /// <summary>
    /// Xpr variant with no members of its own.
    /// </summary>
    public class ToleranceProfileSelectionViewXpr : NavigatableView
    {
        #region Constructors

        public ToleranceProfileSelectionViewXpr()
        {
        }

        #endregion
    }

    /// <summary>
    /// Xsr counterpart, shaped exactly like the Xpr type.
    /// </summary>
    public class ToleranceProfileSelectionViewXsr : NavigatableView
    {
        #region Constructors

        public ToleranceProfileSelectionViewXsr()
        {
        }

        #endregion
    }
}
