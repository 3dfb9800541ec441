/*
 * Declares two parallel NavigatableView subclasses, one per Xpr and Xsr suffix, each holding only
 * an empty constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Xpr variant; all behaviour comes from NavigatableView.
    /// </summary>
    public class ErrorScreenViewXpr : NavigatableView
    {
        #region Constructors

        public ErrorScreenViewXpr()
        {
        }

        #endregion
    }

    /// <summary>
    /// Xsr counterpart, identical in shape to the Xpr type.
    /// </summary>
    public class ErrorScreenViewXsr : NavigatableView
    {
        #region Constructors

        public ErrorScreenViewXsr()
        {
        }

        #endregion
    }
}
