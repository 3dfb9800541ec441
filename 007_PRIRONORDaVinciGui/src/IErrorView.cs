/*
 * Declares two NavigatableView subclasses for fatal errors, each with an empty constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Base class supplies all behaviour; the constructor adds none.
    /// </summary>
    public class FatalErrorView : NavigatableView
    {
        #region Constructors

        public FatalErrorView()
        {
        }

        #endregion
    }

    /// <summary>
    /// Same empty shape as FatalErrorView, kept as its own type.
    /// </summary>
    public class FatalErrorDetailView : NavigatableView
    {
        #region Constructors

        public FatalErrorDetailView()
        {
        }

        #endregion
    }
}
