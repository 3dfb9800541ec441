/*
 * Declares four navigatable views, each registered under its own XamlControl Guid. Their
 * SetViewModel overrides assign the given view model straight to DataContext, with no cast or null
 * check. The code of the four classes is identical, so they differ in name and Guid alone.
 */
using System;

using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "{3758EAE7-F158-4DB9-A1FB-CFCDC4152BA0}")]
    public class KeyboardNumericDecimalView : NavigatableView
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

    [XamlControl(Guid = "{3E8B7373-51FD-4CC6-BC8C-0E9066DDC02F}")]
    public class KeyboardNumericDecimalUncheckedView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{B0DD2857-FA16-4879-B08A-026D179E4F64}")]
    public class KeyboardNumericDecimalUnitView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{758CFCDB-365B-4B97-BDCD-ED9E2CDAE052}")]
    public class KeyboardNumericDecimalUnitViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
