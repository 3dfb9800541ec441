/*
 * A small view with no logic of its own; its only job is to pass the view model it receives to its
 * data bindings.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// The XamlControl Guid differs from the one on the larger variant and on every other view
    /// shown.
    /// </summary>
    [XamlControl(Guid = "{DAB307C3-5846-4D6A-8F1F-1DF5AF5ACBE6}")]
    public class KeyboardNumericDecimalSignedUnitViewSmall : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // Assigned without any checks, so null or any NotifyPropertyChangedBase subtype is
            // accepted as the binding source.
            this.DataContext = viewModel;
        }
    }
}
