namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// Defines the keyboard for unsigned decimals.
    /// </summary>
    [XamlControl(Guid = "{F833852C-125A-4e94-9042-5FB0033A8FC2}")]
    public class KeyboardNumericDecimalUncheckedView : NavigatableView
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
