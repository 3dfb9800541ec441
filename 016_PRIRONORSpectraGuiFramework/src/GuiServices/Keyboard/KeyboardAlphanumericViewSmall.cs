/*
 * A NavigatableView whose single override sets DataContext to the supplied view model; it stores
 * no other state of its own.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{C20FCF2E-B7AF-42af-88DF-7B74A5BAA6F0}")]
    public class KeyboardAlphanumericViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
