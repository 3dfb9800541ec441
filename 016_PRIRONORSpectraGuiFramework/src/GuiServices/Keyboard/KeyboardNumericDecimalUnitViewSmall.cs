/*
 * A small view with no behaviour of its own: it only forwards the view model it is given to its
 * data bindings.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// The XamlControl Guid differs from the larger variant's and from every other view shown.
    /// </summary>
    [XamlControl(Guid = "{871F49B1-E997-4F0D-BF57-50D3A9D34F11}")]
    public class KeyboardNumericDecimalUnitViewSmall : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // No validation is done, so whatever view model arrives, null included, becomes the
            // data context.
            this.DataContext = viewModel;
        }
    }
}
