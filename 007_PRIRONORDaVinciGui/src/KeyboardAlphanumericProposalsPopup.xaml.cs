/*
 * Declares two navigatable views for the proposals popup, each registered under its own
 * XamlControl Guid. Each one sets the given view model as its DataContext without casting or
 * checking it, and the two differ only in name and Guid.
 */
using System;

using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "{71A6E3DE-3AF9-4E16-91F8-01D0A9958E00}")]
    public class KeyboardAlphanumericProposalsPopupView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{89D22935-4BAA-4FF0-9E91-D8256C7FCB80}")]
    public class KeyboardAlphanumericProposalsPopupViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
