/*
 * Declares two navigatable views, each registered under its own XamlControl Guid, that set
 * whatever view model they are given as their DataContext without casting or checking it. The two
 * differ only in name and Guid.
 */
using System;

using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "{30271BFC-76BD-416C-839F-668FAAD420D9}")]
    public class KeyboardAlphanumericView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{D5167AB7-7F4D-4213-B542-2E3C3616C6DB}")]
    public class KeyboardAlphanumericViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
