/*
 * A view without logic of its own, apart from passing the view model it receives to its data
 * bindings.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Carries its own XamlControl Guid, distinct from every other keyboard view shown.
    /// </summary>
    [XamlControl(Guid = "{5D4D4843-4330-4afe-BCF3-20AACCA19B1D}")]
    public class KeyboardNumericDecimalUnitView : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // Stored without any check, so a null or any NotifyPropertyChangedBase instance
            // becomes the source for every binding.
            this.DataContext = viewModel;
        }
    }
}
