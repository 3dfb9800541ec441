/*
 * Declares two navigatable views, each registered under its own XamlControl Guid, that set the
 * given view model as their DataContext without casting or checking it. The two differ only in
 * name and Guid.
 */
using System;

using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "{FA478CB0-0518-415A-8FB8-B36CB0C645F5}")]
    public class KeyboardAlphanumericRussianView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{923F8411-FD15-4D7E-B888-7CAB32842428}")]
    public class KeyboardAlphanumericRussianViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
