using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    /// Wrapper around content.
    /// </summary>
    [XamlControl(Guid = "{0ACE426E-DE3D-4FCF-90DD-CDB8E7961848}")]
    public class DatePickerViewSmall : NavigatableView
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
