/*
 * Declares Xpr and Xsr NavigatableView subclasses whose constructors are both empty.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Xpr variant; behaviour comes from the base.
    /// </summary>
    public class StatusBarViewXpr : NavigatableView
    {
        #region Constructors

        public StatusBarViewXpr()
        {
        }

        #endregion
    }

    /// <summary>
    /// Xsr counterpart, identical in shape.
    /// </summary>
    public class StatusBarViewXsr : NavigatableView
    {
        #region Constructors

        public StatusBarViewXsr()
        {
        }

        #endregion
    }
}
