namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// Defines the keyboard for unsigned decimals.
    /// </summary>
    [XamlControl(Guid = "{DF3AFED7-E9A1-4EAE-9413-AE1BE96EBEC6}")]
    public class KeyboardNumericDecimalUncheckedViewSmall : NavigatableView
    {
        /// <summary>Sets the view model.</summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // The view model is taken as given; this view keeps no other state.
            this.DataContext = viewModel;
        }
    }
}
