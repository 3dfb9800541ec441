namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// Defines the keyboard for signed integer values.
    /// </summary>
    [XamlControl(Guid = "{62B8D2DF-18EF-441F-98E7-10C6994941DE}")]
    public class KeyboardNumericIntegerSignedViewSmall : NavigatableView
    {
        /// <summary>Sets the view model.</summary>
        /// <param name="viewModel">The view model.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // The view model is assigned unchanged, with no type check or copy.
            this.DataContext = viewModel;
        }
    }
}
