/*
 * A NavigatableView subclass adding nothing but a SetViewModel override, which writes the passed
 * view model, even null, straight into DataContext.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{1AE82DEF-5848-4E27-99AE-57B795A717D9}")]
    public class KeyboardAlphanumericRussianViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
