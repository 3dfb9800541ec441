/*
 * Declares four navigatable views for signed decimal input, each registered under its own
 * XamlControl Guid. Their SetViewModel overrides assign the given view model straight to
 * DataContext, with no cast or null check. The code of the four classes is identical, so they
 * differ in name and Guid alone.
 */
using System;

using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "{0708A5F5-9345-4366-AEC2-4E13F9424B08}")]
    public class KeyboardNumericDecimalSignedView : NavigatableView
    {
        /// <summary>
        /// Overrides the base SetViewModel without calling it, so the DataContext assignment is the
        /// only thing done here.
        /// </summary>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{6B6D60A1-7E68-4F43-A8AD-6107DAF3D6D9}")]
    public class KeyboardNumericDecimalSignedViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{6D8F3516-F7C1-48F7-8374-CC74DCE26A50}")]
    public class KeyboardNumericDecimalSignedUnitView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{9DCF9F53-72DF-458C-8DB5-D3649245BDA9}")]
    public class KeyboardNumericDecimalSignedUnitViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
