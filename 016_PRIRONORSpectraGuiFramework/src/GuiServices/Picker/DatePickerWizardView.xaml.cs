using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    /// Wrapper around content.
    /// </summary>
    [XamlControl(Guid = "{9BD51367-4440-4F4C-BD6A-206D3C8C6F37}")]
    public class DatePickerWizardView : NavigatableView
    {
        /// <summary>
        /// Initializes the ViewModel for this view.
        /// </summary>
        /// <param name="viewModel">Empty, we just want to set the ViewModel.</param>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // The view only binds to the supplied view model; all of the behaviour lives there.
            DataContext = viewModel;
        }
    }
}
