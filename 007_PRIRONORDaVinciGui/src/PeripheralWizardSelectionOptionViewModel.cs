/*
 * Holds one selectable option for a wizard: a label translated once from a localization key, a
 * checked flag, and three icon paths derived from an icon name. The static constructor registers
 * each bindable property with the shared type descriptor, and each instance passes that descriptor
 * to the base class. IsChecked is the only mutable state and the only property mapped with a
 * setter. IconName is set only in the constructor, so the label and image paths stay fixed once
 * construction ends.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class PeripheralWizardSelectionOptionViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by all instances and filled by the static constructor, which runs before the
        /// first instance constructor hands the descriptor to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<PeripheralWizardSelectionOptionViewModel> TypeDescriptor = GetTypeDescriptor<PeripheralWizardSelectionOptionViewModel>();
        private readonly string _localizationKey;
        private readonly string _label;
        private bool _isChecked;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PeripheralWizardSelectionOptionViewModel()
        {
            TypeDescriptor.MapProperty("Label", vm => vm.Label);
            TypeDescriptor.MapProperty("RegularImage", vm => vm.RegularImage);
            TypeDescriptor.MapProperty("PressedImage", vm => vm.PressedImage);
            TypeDescriptor.MapProperty("DisabledImage", vm => vm.DisabledImage);
            // IsChecked is the only property given a setter lambda, so it is the only one that can
            // be written back through the descriptor.
            TypeDescriptor.MapProperty("IsChecked", vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
        }

        public PeripheralWizardSelectionOptionViewModel(string localizationKey, bool isChecked, string iconName)
            : base(TypeDescriptor)
        {
            _localizationKey = localizationKey;
            // Translation happens once here, and because _label is readonly, Label keeps this
            // result for the object's lifetime.
            _label = LocalizationHelper.Translate(_localizationKey);
            _isChecked = isChecked;
            IconName = iconName;
        }

        public string Label
        {
            get { return _label; }
        }
        
        public string LocalizationKey
        {
            get { return _localizationKey; }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                // Equal values are ignored, so OnPropertyChanged is called only when the flag
                // actually flips.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        public string RegularImage
        {
            get
            {
                // A null or empty icon name yields an empty path instead of asking the path
                // provider for a suffix-only name.
                if (string.IsNullOrEmpty(IconName))
                {
                    return string.Empty;
                }
                // An icon name such as "usb" becomes GetIconPath("usb_re"). The disabled and
                // pressed images append "_di" and "_pr" the same way.
                return PathProvider.GetIconPath(IconName + "_re");
            }
        }

        public string DisabledImage
        {
            get
            {
                if (string.IsNullOrEmpty(IconName))
                {
                    return string.Empty;
                }
                return PathProvider.GetIconPath(IconName + "_di");
            }
        }

        public string PressedImage
        {
            get
            {
                if (string.IsNullOrEmpty(IconName))
                {
                    return string.Empty;
                }
                return PathProvider.GetIconPath(IconName + "_pr");
            }
        }

        public string IconName { get; private set; }
    }
}
