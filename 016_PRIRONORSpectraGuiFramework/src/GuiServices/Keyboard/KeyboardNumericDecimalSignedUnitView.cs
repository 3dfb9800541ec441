/*
 * A view with no logic of its own: it only hands the view model it is given to its data bindings.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// The XamlControl attribute carries a Guid that differs from every other keyboard view shown
    /// here.
    /// </summary>
    [XamlControl(Guid = "{152E6ADB-77D8-4660-8344-7B51CD26D17A}")]
    public class KeyboardNumericDecimalSignedUnitView : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // No null or type check is made, so any NotifyPropertyChangedBase, or null, becomes
            // the binding source.
            this.DataContext = viewModel;
        }
    }
}
