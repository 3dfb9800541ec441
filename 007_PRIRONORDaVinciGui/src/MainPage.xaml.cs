/*
 * Declares a sealed partial XamlBridge UserControl that can be built with or without a handle.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public sealed partial class MainPage : PRIRONOR.Spectra.XamlBridge.Framework.View.UserControl
    {
        #region Constructors

        /// <summary>
        /// The handle is handed to the base constructor; this class does not keep it.
        /// </summary>
        public MainPage(object handle)
            : base(handle)
        {
            // Both constructors run InitializeComponent, so the page is set up either way.
            this.InitializeComponent();
        }

        public MainPage()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
