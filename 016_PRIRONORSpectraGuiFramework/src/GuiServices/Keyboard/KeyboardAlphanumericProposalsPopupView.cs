/*
 * A NavigatableView whose only member overrides SetViewModel to place the supplied view model,
 * null included, directly into DataContext with no other setup.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{26DF4029-2610-4530-8915-E6BF4ECAD192}")]
    public class KeyboardAlphanumericProposalsPopupView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }

    }
}
