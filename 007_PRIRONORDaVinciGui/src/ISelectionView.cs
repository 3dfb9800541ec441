/*
 * Declares Xpr and Xsr NavigatableView subclasses, each with only an empty parameterless
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Xpr variant; no members of its own.
    /// </summary>
    public class SelectionViewXpr : NavigatableView
    {
        #region Constructors

        public SelectionViewXpr()
        {
        }

        #endregion
    }

    /// <summary>
    /// Xsr counterpart with the same empty constructor.
    /// </summary>
    public class SelectionViewXsr : NavigatableView
    {
        #region Constructors

        public SelectionViewXsr()
        {
        }

        #endregion
    }
}
