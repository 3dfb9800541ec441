/*
 * Declares five NavigatableView subclasses in one place; none defines fields or methods, and each
 * public parameterless constructor is empty, so every type here differs from the others only by
 * its name and inherits all of its behaviour from NavigatableView.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Empty constructor; base class does all setup.
    /// </summary>
    public class MessageBoxSmallView : NavigatableView
    {
        #region Constructors

        public MessageBoxSmallView()
        {
        }

        #endregion
    }

    /// <summary>
    /// Same shape as MessageBoxSmallView.
    /// </summary>
    public class MessageBoxSmallLargeIconView : NavigatableView
    {
        #region Constructors

        public MessageBoxSmallLargeIconView()
        {
        }

        #endregion
    }

    /// <summary>
    /// Likewise only an empty constructor.
    /// </summary>
    public class MessageBoxExtraSmallView : NavigatableView
    {
        #region Constructors

        public MessageBoxExtraSmallView()
        {
        }

        #endregion
    }

    /// <summary>
    /// No members beyond the empty constructor.
    /// </summary>
    public class MessageBoxServiceRequestView : NavigatableView
    {
        #region Constructors

        public MessageBoxServiceRequestView()
        {
        }

        #endregion
    }

    /// <summary>
    /// Last of the five, equally empty.
    /// </summary>
    public class MessageBoxMultipleWorkactionView : NavigatableView
    {
        #region Constructors

        public MessageBoxMultipleWorkactionView()
        {
        }

        #endregion
    }
}
