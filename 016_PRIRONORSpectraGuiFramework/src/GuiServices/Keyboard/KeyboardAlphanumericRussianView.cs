/*
 * Derives from NavigatableView and overrides SetViewModel so the given view model becomes this
 * view's DataContext; the other NavigatableView members are inherited unchanged.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{9F12A4AE-F20E-43E7-8388-39D7E1A2A9FE}")]
    public class KeyboardAlphanumericRussianView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
