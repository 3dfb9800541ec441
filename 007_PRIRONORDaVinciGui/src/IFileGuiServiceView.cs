/*
 * Declares four NavigatableView subclasses side by side; none adds fields or methods, and every
 * constructor body is empty, so each type differs from the others only by name and takes all of
 * its behaviour from NavigatableView.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Empty constructor; nothing beyond the base.
    /// </summary>
    public class FileGuiServiceUsbDiskSearchView : NavigatableView
    {
        #region Constructors

        public FileGuiServiceUsbDiskSearchView()
        {
        }

        #endregion
    }

    /// <summary>
    /// Same empty shape as the type above.
    /// </summary>
    public class FileGuiServiceFileServerSearchView : NavigatableView
    {
        #region Constructors

        public FileGuiServiceFileServerSearchView()
        {
        }

        #endregion
    }

    /// <summary>
    /// Unlike its siblings, its name carries no View suffix.
    /// </summary>
    public class FileGuiServiceFileServerTestAccess : NavigatableView
    {
        #region Constructors

        public FileGuiServiceFileServerTestAccess()
        {
        }

        #endregion
    }

    /// <summary>
    /// Also only an empty constructor.
    /// </summary>
    public class FileGuiServiceFileSearchView : NavigatableView
    {
        #region Constructors

        public FileGuiServiceFileSearchView()
        {
        }

        #endregion
    }
}
