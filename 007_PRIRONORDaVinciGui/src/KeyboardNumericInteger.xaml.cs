/*
 * Declares six navigatable views, each registered under its own XamlControl Guid. Besides the
 * integer views, this file also holds KeyboardNumericDecimalViewSmall and
 * KeyboardNumericDecimalUncheckedViewSmall. Each SetViewModel override assigns the given view
 * model straight to DataContext, with no cast or null check, so the six classes differ in name and
 * Guid alone.
 */
using System;

using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "{F370F9A3-4AF0-4B72-B412-D1FEFB47EE6D}")]
    public class KeyboardNumericIntegerView : NavigatableView
    {
        /// <summary>
        /// Overrides the base SetViewModel without calling it, so the DataContext assignment is the
        /// only thing done here. The same holds for every view below.
        /// </summary>
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{F479FF5B-EEDB-4318-B17B-131554726A97}")]
    public class KeyboardNumericIntegerSignedView : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{124D9C26-C1F5-4566-A88B-259723DB75C0}")]
    public class KeyboardNumericDecimalViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{67D828F2-CE7F-4050-826D-34F70E3014C0}")]
    public class KeyboardNumericDecimalUncheckedViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{72A80FCE-87D9-4BD5-B739-C99A8BEDCB5D}")]
    public class KeyboardNumericIntegerViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }

    [XamlControl(Guid = "{F52410E7-65EC-430D-824E-E9E9147E2EB0}")]
    public class KeyboardNumericIntegerSignedViewSmall : NavigatableView
    {
        public override void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            this.DataContext = viewModel;
        }
    }
}
