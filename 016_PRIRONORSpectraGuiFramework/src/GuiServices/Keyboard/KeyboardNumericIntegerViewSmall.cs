/*
 * A small view with no logic: the view model it is given becomes the source for its data bindings.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Its XamlControl Guid differs from the full-size integer view's and from every other view
    /// shown.
    /// </summary>
    [XamlControl(Guid = "{CB1A648E-32D7-45DF-BBC1-1C2F47ABDEDC}")]
    public class KeyboardNumericIntegerViewSmall : NavigatableView
    {
        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // The view model is set as is, with no null or type check, so it drives every binding.
            this.DataContext = viewModel;
        }
    }
}
