/*
 * View deriving from NavigatableView; its SetViewModel override only assigns the incoming view
 * model to DataContext and keeps no other reference to it.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{8A2EBD3F-2143-45DC-933A-619885EBC2AE}")]
    public class KeyboardAlphanumericProposalsPopupViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
