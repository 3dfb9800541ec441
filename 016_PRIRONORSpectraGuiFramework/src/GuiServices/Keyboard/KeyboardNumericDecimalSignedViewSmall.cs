/*
 * A compact view with no logic: navigation supplies a view model and this class simply makes it
 * the data context.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// This XamlControl Guid differs from the one on the full-size signed decimal view and on every
    /// other view shown.
    /// </summary>
    [XamlControl(Guid = "{C54F6231-180A-4A99-A527-DA6C0492C885}")]
    public class KeyboardNumericDecimalSignedViewSmall : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // Nothing is validated, so a null or mismatched view model becomes the binding source
            // unchanged.
            this.DataContext = viewModel;
        }
    }
}
