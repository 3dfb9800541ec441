namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// Defines the small keyboard for decimals.
    /// </summary>
    [XamlControl(Guid = "{59B6FDF5-3308-4803-A8DE-2BF56218B7BA}")]
    public class KeyboardNumericDecimalViewSmall : NavigatableView
    {
        /// <summary>Sets the view model.</summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // The view model is assigned unchanged as the data context. Nothing is validated or
            // copied.
            this.DataContext = viewModel;
        }
    }
}
