/*
 * A view with no behaviour of its own: it takes the view model given by navigation and binds it as
 * its data context.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Tagged with its own XamlControl Guid, distinct from every other keyboard view shown.
    /// </summary>
    [XamlControl(Guid = "{9F549B85-A27F-4377-9C2E-9D05C702D126}")]
    public class KeyboardNumericDecimalSignedView : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // The assignment has no checks, so whatever is passed, including null, drives the
            // bindings.
            this.DataContext = viewModel;
        }
    }
}
