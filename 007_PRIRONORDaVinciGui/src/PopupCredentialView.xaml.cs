namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// View of the credential popup
    /// </summary>
    public class PopupCredentialView : NavigatableView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PopupCredentialView"/> class.
        /// </summary>
        public PopupCredentialView()
        {
        }
    }
}
