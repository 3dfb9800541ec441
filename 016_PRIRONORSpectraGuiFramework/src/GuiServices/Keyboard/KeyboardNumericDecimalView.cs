/*
 * A view without logic, other than making the view model it receives available to its bindings.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Marked with a XamlControl Guid that no other keyboard view shown reuses.
    /// </summary>
    [XamlControl(Guid = "{593FADFF-34BA-4CB7-9105-23746BE8195B}")]
    public class KeyboardNumericDecimalView : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // Assigned as is, with no null or type check, so any NotifyPropertyChangedBase becomes
            // the binding source.
            this.DataContext = viewModel;
        }
    }
}
