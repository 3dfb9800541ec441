using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    /// Wrapper around content.
    /// </summary>
    [XamlControl(Guid = "{C7C0595D-211C-4837-8C2A-112517348CC3}")]
    public class DatePickerView : NavigatableView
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
