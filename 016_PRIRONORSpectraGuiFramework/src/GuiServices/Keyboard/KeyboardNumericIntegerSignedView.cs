/*
 * A view with no logic of its own, apart from taking the view model supplied through navigation as
 * its data context.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Has its own XamlControl Guid, different from every other keyboard view shown.
    /// </summary>
    [XamlControl(Guid = "{169F4CFA-E1D1-4B44-AC2F-54BA99D1F586}")]
    public class KeyboardNumericIntegerSignedView : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // No checks are made, so a null or unexpected view model is bound as given.
            this.DataContext = viewModel;
        }
    }
}
