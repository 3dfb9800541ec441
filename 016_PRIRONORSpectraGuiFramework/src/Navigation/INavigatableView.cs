/*
 * Declares a view that carries a description, receives a view model and is told when it is shown
 * or hidden.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    public interface INavigatableView
    {
        NavigatableViewDescription Description { get; set; }

        void SetViewModel(NotifyPropertyChangedBase viewModel);

        void OnShow();

        void OnHide();
    }
}
